/*
 * One entry in the friend list. It shows a friend's name, avatar, status text and
 * unread-notification badge, and keeps that friend's chat messages. Status text is green "Online",
 * red "Offline" or purple "In Match". The match status overrides the online one, and leaving a
 * match redraws the status from the stored isOnline.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FriendPanel : MonoBehaviour
{
    [Header("Stuff Objects")]
    public Text playerName;
    public Text playerStateTxt;
    public Image playerAvatar;
    public GameObject notificationsObj;
    public int notificationCount;
    public Transform optionsPivot;

    [Header("Player Atributes")]
    public bool isOnline;
    public bool isInMatch;

    public List<ChatMessage> chatMessages;

    private RectTransform rectTransform;

    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OpenFriendOptions()
    {
        // Passes this panel and the pivot's world position to the manager.
        FriendListManager.instance.OpenFriendOptions(this, optionsPivot.position);
    }

    public void IncreaseNotificationCount()
    {
        // Each call adds one and shows the badge, so three calls display "3";
        // ResetNotificationCount sets 0 and hides it.
        notificationCount++;
        notificationsObj.SetActive(true);
        // Writes into the first Text found under the badge object.
        notificationsObj.GetComponentInChildren<Text>().text = notificationCount.ToString();
    }

    public void ResetNotificationCount()
    {
        notificationCount = 0;
        notificationsObj.SetActive(false);
    }

    public void UpdateFriendPanel(string _playerName, bool _isOnline)
    {
        playerName.text = _playerName;
        isOnline = _isOnline;

        Color myColor;

        if (isOnline)
        {
            myColor = new Color(0, 1, 0.3f);

            playerStateTxt.text = "Online";
            playerStateTxt.color = myColor;
        }
        else
        {
            myColor = new Color(1, 0, 0);

            playerStateTxt.text = "Offline";
            playerStateTxt.color = myColor;
        }
    }

    public void AddChatMessage(string _sender, string _message)
    {
        // The list is created on the first message, so a panel with no messages can still hold
        // null.
        if (chatMessages == null)
        {
            chatMessages = new List<ChatMessage>();
        }

        ChatMessage chatMsg = new ChatMessage();

        chatMsg.sender = _sender;
        chatMsg.message = _message;

        chatMessages.Add(chatMsg);
    }

    public void UpdateFriendPanelAvatar(Sprite newAvatar)
    {
        playerAvatar.sprite = newAvatar;
    }

    public void UpdateOnlineStatus(bool _isOnline)
    {
        isOnline = _isOnline;

        Color myColor;

        if (isOnline)
        {
            myColor = new Color(0, 1, 0.3f);

            playerStateTxt.text = "Online";
            playerStateTxt.color = myColor;
        }
        else
        {
            myColor = new Color(1, 0, 0);

            playerStateTxt.text = "Offline";
            playerStateTxt.color = myColor;
        }
    }

    public void UpdateMatchStatus(bool _isInMatch)
    {
        isInMatch = _isInMatch;

        if (isInMatch)
        {
            Color myColor = new Color(0.478f, 0, 0.941f);

            playerStateTxt.text = "In Match";
            playerStateTxt.color = myColor;
        }
        else
        {
            // Falls back to Online or Offline using isOnline as last set by UpdateFriendPanel or
            // UpdateOnlineStatus.
            UpdateOnlineStatus(isOnline);
        }
    }
}
