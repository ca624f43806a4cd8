/*
 * Fills one chat bubble or error line. Both UpdateMessage overloads trim the text. The first
 * message in a run from one sender gets a name header and extra top padding, while later ones hide
 * the avatar and show a spacer. The received overload copies the avatar from the friend panel with
 * that name, and the sent one loads it from an avatar index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : MonoBehaviour
{
    public string playerName;
    public Image avatar;
    public GameObject space;
    public Text text;

    /// <summary>
    /// Clicking a bubble sets the chat dropdown label to its sender, and SendChatMessage uses that
    /// label to choose whom to send to.
    /// </summary>
    public void RespondMessage()
    {
        FriendListManager.instance.chatFriendsDropDownText.text = playerName;
    }

    public void UpdateMessage(string _playerName, string _message, bool firstOne)
    {
        playerName = _playerName;
        _message = _message.Trim();

        if (firstOne == true)
        {
            text.text = "<color=#FFB900FF>" + _playerName + "</color>: \n" + _message;
            GetComponent<HorizontalLayoutGroup>().padding.top = 10;
        }
        else
        {
            avatar.gameObject.SetActive(false);
            space.SetActive(true);
            text.text = _message;
        }

        for (int i = 0; i < FriendListManager.instance.FriendsPanelObj.Count; i++)
        {
            if(FriendListManager.instance.FriendsPanelObj[i].playerName.text == _playerName)
            {
                avatar.sprite = FriendListManager.instance.FriendsPanelObj[i].playerAvatar.sprite;
            }
        }
    }

    public void UpdateMessage(string _playerName, string _message, int _avatar, bool firstOne)
    {
        playerName = _playerName;
        _message = _message.Trim();

        if (firstOne == true)
        {
            text.text = "<color=#FFB900FF>" + _playerName + "</color>: \n" + _message;
            GetComponent<HorizontalLayoutGroup>().padding.top = 10;
        }
        else
        {
            avatar.gameObject.SetActive(false);
            space.SetActive(true);
            text.text = _message;
        }

        avatar.sprite = PlayerData.instance.GetAvatarSprite(_avatar);
    }

    /// <summary>
    /// Error lines keep no sender and have their text wrapped in a colour tag.
    /// </summary>
    public void UpdateErrorMessage(string _message)
    {
        _message = _message.Trim();

        text.text = "<color=#FF4747FF>" + _message + "</color>";
    }
}
