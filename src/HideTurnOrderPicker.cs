/*
 * Keeps a static hidden flag true while the left mouse button is held and no menu is open, and
 * clears it on release.
 */
using UnityEngine;

public class HideTurnOrderPicker : MonoBehaviour
{
    public static bool hidden = false;

    private void Update()
    {
       
        // Update catches presses anywhere on screen and OnMouseDown those on this object's
        // collider; both skip presses while a menu is open, and any release clears the flag.
        if (MoWButton.menuOpen == false && MenuManager.instance.isAnyMenuOpen() == false && Input.GetMouseButtonDown(0))
        {
            hidden = true;
        }
        if(Input.GetMouseButtonUp(0))
        {
            hidden = false;
        }
        
    }

    private void OnMouseUp()
    {
            hidden = false;
            
    }

    private void OnMouseDown()
    {
        if (MoWButton.menuOpen == false && MenuManager.instance.isAnyMenuOpen()== false)
        {
            hidden = true;

        }
    }
}
