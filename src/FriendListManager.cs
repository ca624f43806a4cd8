/*
 * Runs the friends side panel: it builds one panel per friend, sorts the panels into online and
 * offline groups, lists pending requests, keeps a badge count and runs a chat with each friend.
 * Server calls are coroutines that post to NetworkManager.instance.databaseURL. When a call
 * succeeds, they pass the result to NetworkManager, which handles the live side. Events from
 * outside come back through SetFriendOnline, ReceiveChatMessage and the add and delete panel
 * methods. FriendsPanelObj is the shared state that sorting, the dropdown, chat history and badge
 * counts all read, and friends are matched by each panel's displayed name. The chat dropdown label
 * picks which conversation is drawn, and lastMessageSender groups messages that come in a row from
 * one sender.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class FriendListManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; FriendRequest and MessageScript reach the manager through it.
    /// </summary>
    public static FriendListManager instance;

    /// <summary>
    /// Friend whose options menu was opened last. The invite, profile, delete and message actions
    /// read it, and invite and delete clear it.
    /// </summary>
    private FriendPanel selectedFriendPanel;

    public ObjectMovement friendSidePanel;
    public RectTransform friendOptions;
    public RectTransform friendOptionsMinimum;

    public ObjectScaling friendInvite;
    public ObjectScaling friendRequests;

    public AlphaFade blackScreen;

    public Dropdown chatFriendsDropDown;
    public UpdateChatAvatar chatAvatar;
    public ScrollRect chatScroll;
    public VerticalLayoutGroup chatLayout;
    public Text chatFriendsDropDownText;
    public InputField chatMessageTxt;
    /// <summary>
    /// Sender of the last chat bubble drawn. A new bubble gets the name header only when its sender
    /// differs from this.
    /// </summary>
    private string lastMessageSender;

    public RectTransform separatorOnline;
    public RectTransform separatorOffline;

    [Header("Notification Count")]
    public GameObject requestNotifications;
    public GameObject chatNotifications;
    /// <summary>
    /// Requests received since the requests window was last opened; OpenFriendRequests resets it to
    /// zero.
    /// </summary>
    private int requestNotificationsCount;

    /// <summary>
    /// All friend panels shown now. Every lookup by name scans this list and compares against
    /// playerName.text.
    /// </summary>
    public List<FriendPanel> FriendsPanelObj;

    [Header("Objects")]
    public GameObject friendObj;
    public GameObject requestObj;

    public GameObject receivedMessageObj;
    public GameObject sentMessageObj;
    public GameObject errorMessageObj;
    public GameObject chatObj;
    private GameObject[] requestObjList;

    [Header("General Panels")]
    public ObjectMovement chatObject;
    public Transform friendRequestParent;

    public Transform onlineFriendListParent;
    public Transform chatMessagesParent;

    private bool showingOnlineList = true;
    /// <summary>
    /// True while the chat window is open or opening; only ShowAndHideChat changes it.
    /// </summary>
    private bool showingFriendPanel;

    [Header("Online")]
    public RectTransform onlineFriends;
    public Text onlineText;
    public Text offlineText;

    public FriendPanel chatPanelOpen;

    /// <summary>
    /// Chat bubbles and error lines made for the current conversation, kept so DestroyAllChatPanels
    /// can remove them before a redraw.
    /// </summary>
    public List<GameObject> chatObjects;
    /// <summary>
    /// Name whose history was drawn last. ChangeDropDownSelected redraws only when the dropdown
    /// label differs from it.
    /// </summary>
    private string oldChatSelected;

    public Sprite onlineSprite;
    public Sprite offlineSprite;

    /// <summary>
    /// Set to 1 by OpenPanel and 0 by ClosePanel. ReceiveChatMessage draws a bubble straight away
    /// only while it is not 0.
    /// </summary>
    private int status;


    /// <summary>
    /// Keeps the first instance alive across scene loads by making its parent object persistent,
    /// and destroys the parent of any later copy, so reloading a scene that holds this object does
    /// not create a second manager.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(transform.parent.gameObject);
            friendSidePanel.AddCurrentPosition();
            chatObjects = new List<GameObject>();
        }
        else
        {
            Destroy(transform.parent.gameObject);
        }
    }



    /// <summary>
    /// Subscribes to the end-of-move callbacks so panels can be hidden once they have slid away.
    /// OnDisable removes the same handlers so a disabled manager is not called.
    /// </summary>
    private void OnEnable()
    {
        friendSidePanel.OnFinalPosition += FriendSideFinalPosition;
        chatObject.OnFinalPosition += ChatFinalPosition;
    }

    private void OnDisable()
    {
        friendSidePanel.OnFinalPosition -= FriendSideFinalPosition;
        chatObject.OnFinalPosition -= ChatFinalPosition;
    }


    /// <summary>
    /// Point 0 is where ClosePanel sends the side panel. When that move ends, the first child is
    /// deactivated; OpenPanel activates it again before moving to point 1.
    /// </summary>
    public void FriendSideFinalPosition(int index)
    {
        if (index == 0)
            transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Same pattern for the chat window: chatObj is hidden only after the closing move to point 0
    /// ends, and ShowAndHideChat turns it on again before opening.
    /// </summary>
    public void ChatFinalPosition(int index)
    {
        if (index == 0)
            chatObj.SetActive(false);
    }

    /// <summary>
    /// Starts both server requests as separate coroutines, so they may finish in either order.
    /// </summary>
    public void LoadFriends()
    {

        GetAllFriendsRequest();
        GetAllFriends();
    }

    /// <summary>
    /// Sorts FriendsPanelObj by shown name, ignoring case, then sets each panel's sibling index
    /// under its parent: online friends from index 1, then the offline separator, then offline
    /// friends. With 2 online and 3 offline friends, the online panels take indices 1 and 2, the
    /// separator takes 3 and the offline panels take 4 to 6, so the labels read Online (2) and
    /// Offline (3). Index 0 stays with the child that is already first.
    /// </summary>
    public void ArrangeAllFriends()
    {

        FriendPanel[] array = new FriendPanel[FriendsPanelObj.Count];

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            array[i] = FriendsPanelObj[i];
        }

        //Order by alphabetic order
        System.Collections.IComparer comparer = new FriendsComparer();

        System.Array.Sort(array, comparer);

        // The list is rebuilt in sorted order, so later scans, such as the one that fills the
        // dropdown, go through names alphabetically.
        FriendsPanelObj = new List<FriendPanel>();

        for (int i = 0; i < array.Length; i++)
        {
            FriendsPanelObj.Add(array[i]);
        }


        //First we arrange the online friends
        int count = 1;

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].isOnline == true)
            {
                FriendsPanelObj[i].transform.SetSiblingIndex(count);
                count++;
            }
        }
        // count started at 1, so count - 1 is the number of online friends.
        onlineText.text = "Online (" + (count - 1) + ")";



        //Now we arrange the offline friends

        int lastOnlinePosition = count;
        // The offline separator goes just after the last online friend.
        separatorOffline.SetSiblingIndex(count);
        count++;

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].isOnline == false)
            {
                FriendsPanelObj[i].transform.SetSiblingIndex(count);
                count++;
            }
        }

        // Subtracting lastOnlinePosition and one more for the separator's slot leaves the number
        // of offline friends.
        offlineText.text = "Offline (" + (count - lastOnlinePosition - 1) + ")";
    }

    /// <summary>
    /// Closes the side panel, the options menu and both popups; actions started from the options
    /// menu call it when they are done.
    /// </summary>
    public void CloseAll()
    {
        ClosePanel();
        CloseFriendInvite();
        CloseFriendoptions();
        CloseFriendRequests();
    }

    /// <summary>
    /// Activates the panel content before the slide to point 1 so the move can be seen, and sets
    /// status so incoming chat is drawn straight away.
    /// </summary>
    public void OpenPanel()
    {
        transform.GetChild(0).gameObject.SetActive(true);

        status = 1;
        friendSidePanel.MoveToPoint(1);
    }

    #region Invite to Match

    /// <summary>
    /// Copies the name before clearing the selection, then asks the FriendMatchInviteManager on the
    /// object named FriendInviteManager to send the challenge. Nothing happens when no friend is
    /// selected.
    /// </summary>
    public void InviteFriendToMatch()
    {
        if (selectedFriendPanel != null)
        {
            string tempFriendPanelName = selectedFriendPanel.playerName.text;

            selectedFriendPanel = null;

            GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().InviteFriendToChallenge(tempFriendPanelName);
            CloseAll();
        }
    }

    #endregion

    /// <summary>
    /// The panel content stays active until the move to point 0 ends, through
    /// FriendSideFinalPosition.
    /// </summary>
    public void ClosePanel()
    {
        status = 0;

        friendSidePanel.MoveToPoint(0);
        friendOptions.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens entry 3 of UIManagerMainMenu.panels and loads the selected friend's profile. Both
    /// objects are looked up by name, so they must exist in the active scene, and OpenFriendOptions
    /// must have set the selection first.
    /// </summary>
    public void ViewProfile()
    {
        GameObject.Find("UIManager").GetComponent<UIManagerMainMenu>().panels[3].SetActive(true);
        GameObject.Find("ProfileObj").GetComponent<ProfileManager>().LoadProfile(selectedFriendPanel.playerName.text);
        CloseAll();
    }

    /// <summary>
    /// Stores the clicked friend, sets which option buttons can be used, and places the menu at
    /// _pos. The button in the first option works only for online friends, the one in the second
    /// always works, and the one in the fourth works only in the MainMenu scene. Positions with y
    /// below 354 are raised to the y of friendOptionsMinimum.
    /// </summary>
    public void OpenFriendOptions(FriendPanel _friendPanel, Vector3 _pos)
    {
        selectedFriendPanel = _friendPanel;

        //Check if friend is online
        if (_friendPanel.isOnline == true)
        {
            // The option buttons are found by child order, so reordering the children of
            // friendOptions changes which buttons these lines affect.
            friendOptions.GetChild(0).GetChild(3).GetComponent<Button>().interactable = true;
            friendOptions.GetChild(1).GetChild(3).GetComponent<Button>().interactable = true;
        }
        else
        {
            friendOptions.GetChild(0).GetChild(3).GetComponent<Button>().interactable = false;
            friendOptions.GetChild(1).GetChild(3).GetComponent<Button>().interactable = true;
        }

        //Check if you are in the menu, if not, you can't send a invitation
        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("MainMenu"))
        {
            friendOptions.GetChild(3).GetChild(3).GetComponent<Button>().interactable = false;
        }
        else
        {
            friendOptions.GetChild(3).GetChild(3).GetComponent<Button>().interactable = true;
        }

        friendOptions.gameObject.SetActive(true);
        if (_pos.y < 354)
        {
            _pos = new Vector3(_pos.x, friendOptionsMinimum.position.y, _pos.z);
        }

        friendOptions.position = _pos;
    }

    /// <summary>
    /// Closes the other popups first so only one popup and one overlay are active, then clears the
    /// request badge because the requests are now on screen.
    /// </summary>
    public void OpenFriendRequests()
    {
        CloseFriendoptions();
        CloseFriendInvite();
        blackScreen.TurnOnAlpha();
        friendRequests.MoveToPoint(1);
        requestNotificationsCount = 0;

        UpdateNotificationsCount();
    }

    public void CloseFriendRequests()
    {
        blackScreen.TurnOffAlpha();
        friendRequests.MoveToPoint(0);
    }

    public void CloseFriendoptions()
    {
        friendOptions.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mirrors OpenFriendRequests but leaves the notification counts alone.
    /// </summary>
    public void OpenFriendInvite()
    {
        CloseFriendoptions();
        CloseFriendRequests();
        friendInvite.MoveToPoint(1);
        blackScreen.TurnOnAlpha();
    }

    public void CloseFriendInvite()
    {
        friendInvite.MoveToPoint(0);
        blackScreen.TurnOffAlpha();
    }

    /// <summary>
    /// Destroys every bubble and error line of the current conversation and starts a new empty
    /// list.
    /// </summary>
    public void DestroyAllChatPanels()
    {
        for (int i = 0; i < chatObjects.Count; i++)
        {
            Destroy(chatObjects[i]);
        }
        chatObjects = new List<GameObject>();
    }

    /// <summary>
    /// Redraws the conversation named by the dropdown label. It clears the bubbles and resets
    /// lastMessageSender so the first bubble gets a header. Then it clears that friend's unread
    /// count and replays the stored chatMessages: messages whose sender equals the local player's
    /// name use the sent style, and all others use the received style. Finally it refreshes the
    /// badges, which no longer count that friend's unread messages.
    /// </summary>
    public void UpdateChatMessagesForSelected()
    {
        DestroyAllChatPanels();
        lastMessageSender = System.String.Empty;

        // Remembering the name drawn lets ChangeDropDownSelected skip a redraw when the selection
        // has not changed.
        if(oldChatSelected != chatFriendsDropDownText.text)
        {
            oldChatSelected = chatFriendsDropDownText.text;
        }

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if(FriendsPanelObj[i].playerName.text == chatFriendsDropDownText.text)
            {
                FriendsPanelObj[i].ResetNotificationCount();

                for (int k = 0; k < FriendsPanelObj[i].chatMessages.Count; k++)
                {
                    if(FriendsPanelObj[i].chatMessages[k].sender != PlayerData.instance.localPlayer.playerName)
                    {
                        CreateReceivedPanel(FriendsPanelObj[i].chatMessages[k]);
                    }
                    else
                    {
                        CreateSendPanel(FriendsPanelObj[i].chatMessages[k]);
                    }
                }
            }
        }
        UpdateNotificationsCount();
    }


    /// <summary>
    /// Toggles the chat window. Opening activates chatObj, slides it to point 1, closes the options
    /// menu and redraws the current conversation. Closing only slides it to point 0 and leaves the
    /// hiding to ChatFinalPosition.
    /// </summary>
    public void ShowAndHideChat()
    {
        if (!showingFriendPanel)
        {
            chatObj.SetActive(true);
            showingFriendPanel = true;
            UpdateNotificationsCount();

            chatObject.MoveToPoint(1);
            CloseFriendoptions();
            UpdateChatMessagesForSelected();
        }
        else
        {
            showingFriendPanel = false;
            chatObject.MoveToPoint(0);
        }
    }

    /// <summary>
    /// Rebuilds the dropdown options, online friends first, each with the online or offline sprite
    /// and in FriendsPanelObj order. The selection stays on the same name when that name is still
    /// listed; otherwise, or when the label was empty, index 0 is selected. It ends by updating the
    /// avatar and calling ChangeDropDownSelected, which redraws the chat only if the selected name
    /// changed.
    /// </summary>
    public void UpdateChatDropDownFriendList()
    {
        // Read before the options are replaced, because RefreshShownValue rewrites the label text.
        string currentSelected = chatFriendsDropDownText.text.ToString();

        chatFriendsDropDown.ClearOptions();

        List<Dropdown.OptionData> dropdownOptions = new List<Dropdown.OptionData>();

        int onlineCount = 0;
        int offlineCount = 0;

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].isOnline == true)
            {
                Dropdown.OptionData tempOption = new Dropdown.OptionData();
                tempOption.text = FriendsPanelObj[i].playerName.text;
                tempOption.image = onlineSprite;
                dropdownOptions.Add(tempOption);
                onlineCount++;
            }
        }

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].isOnline == false)
            {
                Dropdown.OptionData tempOption = new Dropdown.OptionData();
                tempOption.text = FriendsPanelObj[i].playerName.text;
                tempOption.image = offlineSprite;
                dropdownOptions.Add(tempOption);
                offlineCount++;
            }
        }

        chatFriendsDropDown.AddOptions(dropdownOptions);

        chatFriendsDropDown.RefreshShownValue();

        int index = 0;

        if (currentSelected != string.Empty)
        {
            for (int i = 0; i < chatFriendsDropDown.options.Count; i++)
            {
                if (chatFriendsDropDown.options[i].text == currentSelected)
                {
                    index = i;
                    break;
                }
                    
            }
        }

        chatFriendsDropDown.value = index;
        chatAvatar.UpdateArt();
        ChangeDropDownSelected();
    }

    public void ChangeDropDownSelected()
    {
        Debug.Log("Cambio la lista");
        if(chatFriendsDropDownText.text != oldChatSelected)
        {
            UpdateChatMessagesForSelected();
        }
    }

    /// <summary>
    /// Adds up the unread chat messages of all friend panels and the pending requests, and shows
    /// each badge with its number only when it is above zero. Example: 2 and 3 unread chats plus 1
    /// request give 5 on the chat badge, 1 on the request badge and 6 on the first child of the
    /// FriendPanelIcon object. That object is looked up by name on every call, so it must exist in
    /// the active scene.
    /// </summary>
    public void UpdateNotificationsCount()
    {
        int total = 0;

        int chatNotificationCount = 0;

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            chatNotificationCount += FriendsPanelObj[i].notificationCount;
        }


        //CHAT NOTIFICATIONS
        if (chatNotificationCount > 0)
        {
            total += chatNotificationCount;
            chatNotifications.SetActive(true);
            chatNotifications.transform.GetChild(0).GetComponent<Text>().text = (chatNotificationCount).ToString();
        }
        else
        {
            chatNotifications.SetActive(false);
        }


        //REQUEST NOTIFICATIONS
        if (requestNotificationsCount > 0)
        {
            total += requestNotificationsCount;
            requestNotifications.SetActive(true);
            requestNotifications.transform.GetChild(0).GetComponent<Text>().text = (requestNotificationsCount).ToString();
        }
        else
        {
            requestNotifications.SetActive(false);
        }


        //FRIEND ICON
        if (total > 0)
        {
            Transform panelIconTransform = GameObject.Find("FriendPanelIcon").transform.GetChild(0);
            panelIconTransform.gameObject.SetActive(true);
            panelIconTransform.GetChild(0).GetComponent<Text>().text = total.ToString();
        }
        else
        {
            Transform other = GameObject.Find("FriendPanelIcon").transform.GetChild(0);
            other.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds a bubble for a message from the local player, always with the local avatar; the header
    /// shows only when the bubble before it came from someone else. It also empties and refocuses
    /// the input field, whether the call comes from sending or from replaying history. The layout
    /// is rebuilt at once rather than at the end of the frame.
    /// </summary>
    public void CreateSendPanel(ChatMessage _message)
    {
        GameObject newMessage = Instantiate(sentMessageObj, chatMessagesParent);

        chatObjects.Add(newMessage);

        if(lastMessageSender != PlayerData.instance.localPlayer.playerName)
        {
            lastMessageSender = PlayerData.instance.localPlayer.playerName;
            newMessage.GetComponent<MessageScript>().UpdateMessage(_message.sender, _message.message, PlayerData.instance.localPlayer.playerAvatar, true);
        }
        else
        {
            newMessage.GetComponent<MessageScript>().UpdateMessage(_message.sender, _message.message, PlayerData.instance.localPlayer.playerAvatar, false);
        }
        
        chatMessageTxt.text = string.Empty;
        chatMessageTxt.Select();
        LayoutRebuilder.ForceRebuildLayoutImmediate(chatLayout.GetComponent<RectTransform>());
    }

    /// <summary>
    /// The header shows when the sender differs from the previous bubble. MessageScript takes the
    /// avatar from the friend panel with the sender's name.
    /// </summary>
    public void CreateReceivedPanel(ChatMessage _message)
    {
        Debug.Log("Crear mensaje recibido");
        GameObject newMessage = Instantiate(receivedMessageObj, chatMessagesParent);

        chatObjects.Add(newMessage);

        if (lastMessageSender != _message.sender)
        {
            lastMessageSender = _message.sender;
            newMessage.GetComponent<MessageScript>().UpdateMessage(_message.sender, _message.message, true);
        }
        else
        {
            newMessage.GetComponent<MessageScript>().UpdateMessage(_message.sender, _message.message, false);
        }
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(chatLayout.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Stores the message in the sender's panel history, then either draws it straight away or
    /// counts it as unread. It is drawn only when the dropdown shows that sender, the side panel is
    /// open (status not 0) and the chat window is showing. Otherwise the sender's unread count goes
    /// up and a notification shows "sender: message". In both cases the badges are refreshed and
    /// the chat scrolls to the bottom.
    /// </summary>
    public void ReceiveChatMessage(string _sender, string _message)
    {
        FriendPanel currentOpenFriendPanel = new FriendPanel();

        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].playerName.text == _sender)
            {
                FriendsPanelObj[i].AddChatMessage(_sender, _message);
                currentOpenFriendPanel = FriendsPanelObj[i];
            }
        }

        Debug.Log("Recibi mensaje de: " + _sender);

        if (chatFriendsDropDownText.text == _sender && status != 0 && showingFriendPanel == true && currentOpenFriendPanel != null)
        {
            ChatMessage tempMessage = new ChatMessage();
            tempMessage.sender = _sender;
            tempMessage.message = _message;

            CreateReceivedPanel(tempMessage);

        }
        else
        {
            currentOpenFriendPanel.IncreaseNotificationCount();

            NotificationManager.instance.CreateMessage(_sender + ": " + _message);
        }


        UpdateNotificationsCount();
        // A normalized position of (0, 0) is the bottom of the scroll content, where the newest
        // messages are.
        chatScroll.normalizedPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Sends the input text only to the friend chosen in the dropdown, and only if that friend is
    /// online. The message goes to NetworkManager, is added to the friend's history under the local
    /// player's name, and is drawn as a sent bubble, which also clears the input. If no online
    /// friend matches, an error line is added and kept in chatObjects so the next redraw removes
    /// it. Empty input only scrolls to the bottom.
    /// </summary>
    public void SendChatMessage()
    {
        if(chatMessageTxt.text != string.Empty)
        {
            bool sendMessage = false;
            string tempSendToPlayer = string.Empty;

            for (int i = 0; i < FriendsPanelObj.Count; i++)
            {
                if(FriendsPanelObj[i].playerName.text == chatFriendsDropDownText.text && FriendsPanelObj[i].isOnline == true)
                {
                    sendMessage = true;
                    tempSendToPlayer = FriendsPanelObj[i].playerName.text;

                    NetworkManager.instance.SendChatMessage(tempSendToPlayer, chatMessageTxt.text);

                    ChatMessage newMessage = new ChatMessage();
                    newMessage.sender = PlayerData.instance.localPlayer.playerName;
                    newMessage.message = chatMessageTxt.text;


                    FriendsPanelObj[i].AddChatMessage(PlayerData.instance.localPlayer.playerName, chatMessageTxt.text);
                    CreateSendPanel(newMessage);
                }
            }

            if(sendMessage == false)
            {
                string message = "<color=#FF0000>[Error]:</color> Friend is not online";

                GameObject error = Instantiate(errorMessageObj, chatMessagesParent);
                    error.GetComponent<MessageScript>().UpdateErrorMessage(message);

                chatObjects.Add(error);
            }
        }
        chatScroll.normalizedPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Opens the chat, if it is closed, on the friend picked in the options menu. The dropdown
    /// value becomes that name's option index, or 0 when the name is not listed. The label and the
    /// avatar are then set from the picked name. It needs OpenFriendOptions to have set
    /// selectedFriendPanel.
    /// </summary>
    public void SendChatMessageOptionButton()
    {
        CloseFriendoptions();
        if (!showingFriendPanel)
            ShowAndHideChat();

        int index = 0;

        for (int i = 0; i < chatFriendsDropDown.options.Count; i++)
        {
            if(chatFriendsDropDown.options[i].text == selectedFriendPanel.playerName.text)
            {
                index = i;
                break;
            }
        }

        chatFriendsDropDown.value = index;
        chatFriendsDropDownText.text = selectedFriendPanel.playerName.text;
        chatMessageTxt.Select();

        chatFriendsDropDown.RefreshShownValue();
        chatAvatar.UpdateArt(selectedFriendPanel.playerName.text);
    }






    /// <summary>
    /// Each request adds a panel under friendRequestParent and raises the request badge by one;
    /// FriendRequest removes its own panel once it is answered.
    /// </summary>
    public void AddFriendRequestPanel(string _friendName)
    {
        GameObject newRequest = Instantiate(requestObj, friendRequestParent);

        FriendRequest requestPanel = newRequest.GetComponent<FriendRequest>();
        requestPanel.UpdatePanelData(_friendName);

        requestNotificationsCount++;
        UpdateNotificationsCount();
    }

    /// <summary>
    /// Creates and fills a friend panel, adds it to FriendsPanelObj and sets its avatar from the
    /// avatar index. Then it rebuilds the dropdown and re-sorts so the new friend lands in the
    /// right group and place. Adding several friends repeats both rebuilds once per friend.
    /// </summary>
    public void AddFriendPanel(string _friendName, bool _isOnline, int avatar)
    {
        GameObject newFriend = Instantiate(friendObj, onlineFriendListParent);

        if(_isOnline == true)
        {
            Debug.Log("INSTANCIADO EL PANEL DE: " + _friendName);
        }

        FriendPanel friendPanel = newFriend.GetComponent<FriendPanel>();

        FriendsPanelObj.Add(friendPanel);

        friendPanel.UpdateFriendPanel(_friendName, _isOnline);

        friendPanel.UpdateFriendPanelAvatar(PlayerData.instance.GetAvatarSprite(avatar));

        UpdateChatDropDownFriendList();
        ArrangeAllFriends();
    }

    /// <summary>
    /// Finds the panel with the given name and removes it from FriendsPanelObj. It also removes the
    /// Friend entries with that username from PlayerData.friendList, destroys the panel object, and
    /// rebuilds the dropdown and the order.
    /// </summary>
    public void DeleteFriendPanel(string _friendName)
    {
        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if(FriendsPanelObj[i].playerName.text == _friendName)
            {
                GameObject objToDestroy = FriendsPanelObj[i].gameObject;
                FriendsPanelObj.Remove(FriendsPanelObj[i]);

                PlayerData.instance.friendList.RemoveAll(friend => friend.username == _friendName);

                Destroy(objToDestroy);

                UpdateChatDropDownFriendList();
                ArrangeAllFriends();
            }
        }
    }

    /// <summary>
    /// Clears both the panel list and PlayerData's friendList; GetAllFriends calls it before
    /// fetching so the refill starts empty.
    /// </summary>
    public void DeleteAllFriendPanels()
    {
        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            Destroy(FriendsPanelObj[i].gameObject);
        }
        FriendsPanelObj = new List<FriendPanel>();
        PlayerData.instance.friendList = new List<Friend>();
    }


    //FRONT-END TO ADD A FRIEND
    public void AddFriend()
    {
        // Takes the text of the AddFriendField input, found by name, and clears the field. The
        // request is sent unless the name equals the local player's name, ignoring case; in that
        // case only a failure notice is shown.
        InputField inputfield = GameObject.Find("AddFriendField").GetComponent<InputField>();
        string friendToAdd = inputfield.text;

        inputfield.text = string.Empty;

        if (friendToAdd.ToLower() != PlayerData.instance.localPlayer.playerName.ToLower())
            StartCoroutine(_AddFriend(friendToAdd));
        else
            NotificationManager.instance.CreateMessage("Couldn't send friend request");
    }


    //BACK-END TO SEND FRIEND REQUEST
    public IEnumerator _AddFriend(string newFriend)
    {
        // Two steps. First it posts the pair to addfriend, with the new friend as username_a and
        // the local player as username_b. If that succeeds, it fetches users/<name> and passes the
        // account's username to NetworkManager.SendFriendRequest. An error in either step shows
        // the same failure notice.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "addfriend");
        WWWForm form = new WWWForm();
        form.AddField("username_a", newFriend);
        form.AddField("username_b", PlayerData.instance.localPlayer.playerName);

        
        // Reuses the first object's url; because this request carries the form, it is sent as a
        // POST.
        www = new WWW(www.url, form);
        yield return www;
        if (www.error == null)
        {
            WWW _www = new WWW(NetworkManager.instance.databaseURL + "users/" + newFriend);
            yield return _www;
            if (_www.error == null)
            {
                NotificationManager.instance.CreateMessage("Friend invitation sent");

                // Removes the first and last characters of the response before parsing; for a body
                // such as [{...}] this leaves the single object {...} that CreateFromJSON reads.
                string json = _www.text.Remove(0, 1);
                json = json.Remove(json.Length - 1, 1);

                MowAccount user = MowAccount.CreateFromJSON(json);

                

                NetworkManager.instance.SendFriendRequest(user.username);
            }
            else
            {
                NotificationManager.instance.CreateMessage("Couldn't send friend request");
            }
        }
        else
        {
            NotificationManager.instance.CreateMessage("Couldn't send friend request");
        }
    }


    //FRONT-END FOR DELETE FRIEND
    public void DeleteFriend()
    {
        // Copies the name before the selection is cleared, and removes the panel locally before
        // the server call. If the server request then fails, a notice is shown.
        if(selectedFriendPanel != null)
        {
            string tempSelectedFriendPanelToDelete = selectedFriendPanel.playerName.text;

            DeleteFriendPanel(tempSelectedFriendPanelToDelete);
            selectedFriendPanel = null;

            StartCoroutine(_DeleteFriend(tempSelectedFriendPanelToDelete));
            CloseFriendoptions();
        }
    }

    //BACK-END FOR DELETE FRIEND
    public IEnumerator _DeleteFriend(string friendToDelete)
    {

        // Posts the friend as username_a and the local player as username_b; on success
        // NetworkManager.DeleteFriend is told about the removal.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "delete_friendship");
        WWWForm form = new WWWForm();
        form.AddField("username_a", friendToDelete);
        form.AddField("username_b", PlayerData.instance.localPlayer.playerName);

        www = new WWW(www.url, form);
        yield return www;

        if(www.error == null)
        {
            NetworkManager.instance.DeleteFriend(friendToDelete);
        }
        else
        {
            NotificationManager.instance.CreateMessage("Couldn't delete friend");
        }
    }

    //FRONT-END TO SEND FRIEND REQUEST RESPONSE
    public void RespondFriendRequest(bool response, string friendName)
    {
        StartCoroutine(_RespondFriendRequest(response, friendName));
    }


    //BACK-END TO SEND FRIEND REQUEST RESPONSE
    public IEnumerator _RespondFriendRequest(bool response, string friendName)
    {
        // Here the local player is username_a and the requester is username_b, the reverse of
        // addfriend; accepted is sent as "true" or "false". Only an acceptance is passed on to
        // NetworkManager.AcceptFriend, and a decline just shows a notice.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "respond_invitation");
        WWWForm form = new WWWForm();
        form.AddField("username_a", PlayerData.instance.localPlayer.playerName);
        form.AddField("username_b", friendName);
        form.AddField("accepted", response.ToString().ToLower());

        www = new WWW(www.url, form);
        yield return www;
        if(www.error == null)
        {
            if (response == true)
            {
                NetworkManager.instance.AcceptFriend(friendName);
            }
            else
            {
                NotificationManager.instance.CreateMessage("Friendship Declined");
            }
        }
        else
        {
            NotificationManager.instance.CreateMessage("Couldn't respond invitation");
        }
    }


    //FRONT-END TO GET ALL FRIENDS
    public void GetAllFriends()
    {
        // Empties the lists first so the friends fetched are not added to old entries.
        DeleteAllFriendPanels();
        StartCoroutine(_GetAllFriends());
    }

    //BACK-END TO GET ALL FRIENDS
    public IEnumerator _GetAllFriends()
    {
        //We get the json with all frienlist
        Debug.Log("Get all friends");
        // Fetches the friend array, adds each Friend to PlayerData.friendList and joins the
        // usernames with slashes for one status request; for friends a and b the request gets
        // "a/b" once the trailing slash is removed. No panels are created here. When the list is
        // empty, no status request is made and hasLoadedFriendList is set here instead.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "get_all_friends/" + PlayerData.instance.localPlayer.playerName);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("Get all friends step 1");
            Friend[] friendList = JsonHelper.getJsonArray<Friend>(www.text);

            string namesForStatus = string.Empty;

            for (int i = 0; i < friendList.Length; i++)
            {
                PlayerData.instance.friendList.Add(friendList[i]);

                namesForStatus += friendList[i].username + "/";
            }
            //After we get the online status of all friends
            if (namesForStatus != string.Empty)
            {
                namesForStatus = namesForStatus.Remove(namesForStatus.Length - 1);

                NetworkManager.instance.GetFriendsStatus(namesForStatus);

            }
            else
            {
                Debug.Log("Cargo la lista de amigos");
                PlayerData.instance.hasLoadedFriendList = true;
            }
        }
        else
        {
            Debug.Log(www.error);

            NotificationManager.instance.CreateMessage("Unable to get friend list");
        }
    }


    public void GetAllFriendsRequest()
    {
        StartCoroutine(_GetAllFriendsRequest());
    }

    //Get all friend requests
    public IEnumerator _GetAllFriendsRequest()
    {
        //We get the json with all pending requests
        Debug.Log("Get friend requests");
        // Each pending invitation adds a request panel named from username_b, and
        // hasLoadedFriendRequests is set only when the fetch succeeds.
        WWW www = new WWW(NetworkManager.instance.databaseURL + "get_pending_invitations/" + PlayerData.instance.localPlayer.playerName);
        yield return www;

        if (www.error == null)
        {
            FriendRequests[] requestList = JsonHelper.getJsonArray<FriendRequests>(www.text);



            for (int i = 0; i < requestList.Length; i++)
            {
                AddFriendRequestPanel(requestList[i].username_b);
            }

            Debug.Log("Has loaded friend request");
            PlayerData.instance.hasLoadedFriendRequests = true;

        }
        else
        {
            Debug.Log(www.error);

            NotificationManager.instance.CreateMessage("Unable to get friend request");
        }
    }



    /// <summary>
    /// Applies the match status to every panel with that name.
    /// </summary>
    public void SetFriendMatchStatus(string _playerName, bool status)
    {
        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if(FriendsPanelObj[i].playerName.text == _playerName)
            {
                FriendsPanelObj[i].UpdateMatchStatus(status);
            }
        }
    }

    public void SetFriendAvatar(string _playerName, Sprite newAvatar)
    {
        for (int i = 0; i < FriendsPanelObj.Count; i++)
        {
            if (FriendsPanelObj[i].playerName.text == _playerName)
            {
                FriendsPanelObj[i].UpdateFriendPanelAvatar(newAvatar);
            }
        }
    }

    /// <summary>
    /// Updates the panel's status, the dropdown sprite and, through UpdateChatDropDownFriendList,
    /// the dropdown order, then re-sorts the panels. Only coming online shows a notification.
    /// </summary>
    public void SetFriendOnline(string _playerName, bool isOnline)
    {
        if (isOnline == true)
        {
            NotificationManager.instance.CreateMessage(_playerName + " is now online");
            for (int i = 0; i < FriendsPanelObj.Count; i++)
            {
                if (FriendsPanelObj[i].playerName.text == _playerName)
                {
                    FriendsPanelObj[i].UpdateOnlineStatus(true);
                    for (int k = 0; k < chatFriendsDropDown.options.Count; k++)
                    {
                        if (chatFriendsDropDown.options[k].text == FriendsPanelObj[i].playerName.text)
                        {
                            chatFriendsDropDown.options[k].image = onlineSprite;
                            UpdateChatDropDownFriendList();
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < FriendsPanelObj.Count; i++)
            {
                if (FriendsPanelObj[i].playerName.text == _playerName)
                {
                    FriendsPanelObj[i].UpdateOnlineStatus(false);
                    for (int k = 0; k < chatFriendsDropDown.options.Count; k++)
                    {
                        if (chatFriendsDropDown.options[k].text == FriendsPanelObj[i].playerName.text)
                        {
                            chatFriendsDropDown.options[k].image = offlineSprite;
                            UpdateChatDropDownFriendList();
                        }
                    }
                }
            }
        }


        ArrangeAllFriends();
    }

    /// <summary>
    /// Orders FriendPanel objects by displayed name, ignoring case, for Array.Sort in
    /// ArrangeAllFriends; both arguments are cast, so they must be FriendPanel objects.
    /// </summary>
    public class FriendsComparer : IComparer
    {
        int IComparer.Compare(System.Object x, System.Object y)
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(((FriendPanel)x).playerName.text, ((FriendPanel)y).playerName.text);
        }
    }

    [System.Serializable]
    public class IsOnline
    {
        public string isonline;
    }

    /// <summary>
    /// Serializable fields that hold one pending invitation as parsed from the server's JSON;
    /// _GetAllFriendsRequest reads only username_b.
    /// </summary>
    [System.Serializable]
    public class FriendRequests
    {
        public string id;
        public string username_a;
        public string username_b;
        public string start_date;
        public string status;
        public string last_update;
    }
}
