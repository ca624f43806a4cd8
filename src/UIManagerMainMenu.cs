using UnityEngine;

// The main menu's panels (panels[3] the profile) and the blockers that cover the menu while matchmaking.
public class UIManagerMainMenu : MonoBehaviour
{
    public GameObject[] panels;
    public GameObject[] matchMakingBloquers;

    public void EnableMatchMakingBloquers()
    {
        for (int i = 0; i < matchMakingBloquers.Length; i++)
        {
            matchMakingBloquers[i].SetActive(true);
        }
    }

    public void DisableMatchMakingBloquers()
    {
        for (int i = 0; i < matchMakingBloquers.Length; i++)
        {
            matchMakingBloquers[i].SetActive(false);
        }
    }
}
