/*
 * Button handler that opens the friend list through the FriendListManager singleton.
 */
using UnityEngine;

public class FriendListButton : MonoBehaviour
{
    public void OpenFriendList()
    {
        FriendListManager.instance.OpenPanel();
    }
}
