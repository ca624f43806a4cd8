using UnityEngine;

// The main menu's panels and the blockers shown while matchmaking. Behaviour: the menus issue.
public class UIManagerMainMenu : MonoBehaviour
{
    public GameObject[] panels;

    public void EnableMatchMakingBloquers()
    {
    }

    public void DisableMatchMakingBloquers()
    {
    }
}
