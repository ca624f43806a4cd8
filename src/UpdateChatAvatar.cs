using UnityEngine;
using UnityEngine.UI;

// The avatar shown in the chat window: the avatar of the friend the chat is with.
public class UpdateChatAvatar : MonoBehaviour
{
    public void UpdateArt()
    {
        UpdateArt(FriendListManager.instance.chatFriendsDropDownText.text);
    }

    public void UpdateArt(string playerName)
    {
        for (int i = 0; i < FriendListManager.instance.FriendsPanelObj.Count; i++)
        {
            if (FriendListManager.instance.FriendsPanelObj[i].playerName.text == playerName)
            {
                GetComponent<Image>().sprite = FriendListManager.instance.FriendsPanelObj[i].playerAvatar.sprite;
            }
        }
    }
}
