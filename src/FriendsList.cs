/*
 * Sets a chat dropdown entry's unread badge from the friends panel whose player name text matches
 * this entry's. Also declares two serializable data holders: a friend's username and selected
 * avatar, and a chat message's sender and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatDropDownItem : MonoBehaviour
{
    public GameObject notificationObj;
    public Text notificationTXT;

    public Text playerName;
    // Start is called before the first frame update
    void Start()
    {
        // Each matching panel is applied in turn, so with duplicate names the last one decides;
        // with no match the badge keeps its scene state.
        for (int i = 0; i < FriendListManager.instance.FriendsPanelObj.Count; i++)
        {
            if (FriendListManager.instance.FriendsPanelObj[i].playerName.text == playerName.text)
            {
                Debug.Log("ENCONTRE EL PANEL");
                if (FriendListManager.instance.FriendsPanelObj[i].notificationCount > 0)
                {
                    notificationObj.SetActive(true);
                    notificationTXT.text = FriendListManager.instance.FriendsPanelObj[i].notificationCount.ToString();
                }
                else
                {
                    notificationObj.SetActive(false);
                }
            }
        }
    }
}

[System.Serializable]
public class Friend
{
    public string username;
    public string selected_avatar;
}

[System.Serializable]
public class ChatMessage {
    public string sender;
    public string message;
}
