/*
 * One pending friend-request row: it stores the requester's name, sends accept or decline through
 * FriendListManager.instance and destroys its own row at once, without waiting for the server's
 * reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRequest : MonoBehaviour
{
    public string playerName;
    public Text friendName;

    public void AcceptRequest()
    {
        Debug.Log("accept");

        FriendListManager.instance.RespondFriendRequest(true, playerName);
        Destroy(this.gameObject);
    }

    public void DeclineRequest()
    {
        Debug.Log("decline");

        FriendListManager.instance.RespondFriendRequest(false, playerName);
        Destroy(this.gameObject);
    }

    public void UpdatePanelData(string _playerName)
    {
        playerName = _playerName;
        friendName.text = _playerName;
    }

}
