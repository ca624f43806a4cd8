/*
 * Holds the list of menus and gates the screen fade: DarkenScreen and ClearScreen are forwarded to
 * MenuDarknessSM only when no listed menu reports isOpen.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public MoWGenericMenu[] menus;

    public static MenuManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void DarkenScreen()
    {
        if(!isAnyMenuOpen())
            MenuDarknessSM.instance.DarkenScreen();
    }

    public void ClearScreen()
    {
        if(!isAnyMenuOpen())
            MenuDarknessSM.instance.ClearScreen();
    }

    /// <summary>
    /// Scans the whole array without stopping early; an empty array gives false.
    /// </summary>
    public bool isAnyMenuOpen()
    {
        bool anyM = false;

        for(int i = 0; i < menus.Length; i++)
        {
            if (menus[i].isOpen)
            {
                anyM = true;
            }  
        }

        return anyM;
    }
}
