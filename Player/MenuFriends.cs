// The friends side panel that lives across scenes (built in Login), the prefabs FriendListManager instantiates
// (friend, request, chat messages), and the main menu's profile panel, avatar choice and matchmaking blocker.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the friends and profile UI in code and wires each button, input field and prefab to the
/// scripts that drive it. Persistent makes one canvas holding the FriendListManager and its side
/// panel, friend options, invite and request dialogs, chat view, prefabs, icon button and
/// EventSystem; the order the objects are made in sets the child indexes the comments below name.
/// FriendPanel, Request and Message are handed to Host.Asset as prefab builders, not called here.
/// MainMenu expects a UIManager object with UIManagerMainMenu already in the scene and fills its
/// profile slot, matchmaking blockers and avatar buttons.
/// </summary>
public static class MenuFriends
{
    // FriendListManager sits under the persistent canvas it keeps (transform.parent); its child 0 is the side panel.
    public static void Persistent()
    {
        GameObject canvas = Ui.Rect("FriendsCanvas");
        GameObject managerObj = Ui.Rect("FriendListManager", canvas.transform);
        // Made before the FriendListManager component is added, so the side panel is already child
        // 0 of the manager object when that component's Awake runs.
        GameObject side = Ui.Rect("FriendSidePanel", managerObj.transform, false);
        FriendListManager flm = managerObj.AddComponent<FriendListManager>();
        flm.friendSidePanel = Ui.Movement(side, new Vector3(-400, 0, 0)); // Awake adds the open position (point 1)

        // The list: child 0 the online separator, then the online friends, the offline separator, the offline ones.
        flm.onlineFriendListParent = Ui.Rect("FriendList", side.transform).transform;
        // The online separator is made first, so it is child 0 of the list, and the offline
        // separator comes after it, as the list comment above says.
        flm.separatorOnline = Ui.Rect("OnlineSeparator", flm.onlineFriendListParent).GetComponent<RectTransform>();
        flm.onlineText = Ui.Text("OnlineText", flm.separatorOnline, "Online (0)");
        flm.separatorOffline = Ui.Rect("OfflineSeparator", flm.onlineFriendListParent).GetComponent<RectTransform>();
        flm.offlineText = Ui.Text("OfflineText", flm.separatorOffline, "Offline (0)");
        // Only the badge objects are stored on the manager; each count Text is just the badge's
        // child and is held in no field.
        flm.requestNotifications = Ui.Rect("RequestNotifications", side.transform, false);
        Ui.Text("RequestCount", flm.requestNotifications.transform);
        flm.chatNotifications = Ui.Rect("ChatNotifications", side.transform, false);
        Ui.Text("ChatCount", flm.chatNotifications.transform);
        Ui.Button("OpenFriendInviteButton", side.transform, "Add Friend", flm.OpenFriendInvite);
        Ui.Button("OpenFriendRequestsButton", side.transform, "Requests", flm.OpenFriendRequests);
        Ui.Button("OpenChatButton", side.transform, "Chat", flm.ShowAndHideChat);
        Ui.Button("CloseFriendsButton", side.transform, "Close", flm.ClosePanel);

        // The options of a friend: rows whose child 3 is the button (chat, profile, delete, invite to a match).
        flm.friendOptions = Ui.Rect("FriendOptions", canvas.transform, false).GetComponent<RectTransform>();
        // Made in this order, the rows are children 0 to 3 of the options: chat, profile, delete,
        // invite.
        Option(flm.friendOptions, "Chat", flm.SendChatMessageOptionButton);
        Option(flm.friendOptions, "Profile", flm.ViewProfile);
        Option(flm.friendOptions, "Delete", flm.DeleteFriend);
        Option(flm.friendOptions, "Invite", flm.InviteFriendToMatch);
        flm.friendOptionsMinimum = Ui.Rect("FriendOptionsMinimum", canvas.transform).GetComponent<RectTransform>();
        flm.blackScreen = Ui.Fade(Ui.Rect("FriendsBlack", canvas.transform), 0.8f);

        GameObject invite = Ui.Rect("FriendInvite", canvas.transform);
        flm.friendInvite = Ui.Scaling(invite);
        // Pressing Enter in the field and pressing the button both call AddFriend, so either one
        // sends the request.
        Ui.Input("AddFriendField", invite.transform).gameObject.AddComponent<TextFieldEnter>().pressedEnter.AddListener(flm.AddFriend);
        Ui.Button("AddFriendButton", invite.transform, "Send Request", flm.AddFriend);
        Ui.Button("CloseFriendInviteButton", invite.transform, "Close", flm.CloseFriendInvite);

        GameObject requests = Ui.Rect("FriendRequests", canvas.transform);
        flm.friendRequests = Ui.Scaling(requests);
        flm.friendRequestParent = Ui.Rect("FriendRequestList", requests.transform).transform;
        Ui.Button("CloseFriendRequestsButton", requests.transform, "Close", flm.CloseFriendRequests);

        // The chat: the friend picked (dropdown), their avatar, the messages, and the field with its send button.
        flm.chatObj = Ui.Rect("Chat", canvas.transform, false);
        // Two positions: 400 units below, then at rest.
        flm.chatObject = Ui.Movement(flm.chatObj, new Vector3(0, -400, 0), Vector3.zero);
        flm.chatFriendsDropDown = Ui.Rect("ChatFriendsDropDown", flm.chatObj.transform).AddComponent<Dropdown>();
        flm.chatFriendsDropDownText = Ui.Text("ChatFriendName", flm.chatFriendsDropDown.transform);
        // With captionText set, the Dropdown writes the picked option into the same Text the
        // manager holds as chatFriendsDropDownText.
        flm.chatFriendsDropDown.captionText = flm.chatFriendsDropDownText;
        GameObject chatAvatar = Ui.Rect("ChatAvatar", flm.chatObj.transform);
        chatAvatar.AddComponent<Image>();
        flm.chatAvatar = chatAvatar.AddComponent<UpdateChatAvatar>();
        GameObject scroll = Ui.Rect("ChatScroll", flm.chatObj.transform);
        flm.chatScroll = scroll.AddComponent<ScrollRect>();
        GameObject viewport = Ui.Rect("ChatViewport", scroll.transform);
        GameObject messages = Ui.Rect("ChatMessages", viewport.transform);
        flm.chatLayout = messages.AddComponent<VerticalLayoutGroup>();
        flm.chatMessagesParent = messages.transform;
        GameObject inputPanel = Ui.Rect("ChatInputPanel", flm.chatObj.transform);
        flm.chatMessageTxt = Ui.Input("ChatInput", inputPanel.transform);
        // ChatField is given the same panel, viewport, layout and scroll the manager uses, so both
        // work on one chat view.
        ChatField field = flm.chatMessageTxt.gameObject.AddComponent<ChatField>();
        field.chatPanel = inputPanel.GetComponent<RectTransform>();
        field.viewportRect = viewport.GetComponent<RectTransform>();
        field.chatLayout = flm.chatLayout;
        field.chatScroll = flm.chatScroll;
        // Enter in the chat field and the Send button both lead to SendChatMessage.
        field.pressedEnter.AddListener(flm.SendChatMessage);
        Ui.Button("SendChatButton", inputPanel.transform, "Send", flm.SendChatMessage);
        // Close calls the same toggle as the side panel's Chat button, so one method both shows
        // and hides the chat.
        Ui.Button("CloseChatButton", flm.chatObj.transform, "Close", flm.ShowAndHideChat);

        // Each builder is passed as a delegate, so FriendPanel, Request and Message build prefabs
        // only through Host.Asset.
        flm.friendObj = Host.Asset(FriendPanel);
        flm.requestObj = Host.Asset(Request);
        // Only received lines are built with respond set to true; sent and error lines share one
        // layout and cannot be pressed.
        flm.receivedMessageObj = Host.Asset(() => Message("ReceivedMessage", true));
        flm.sentMessageObj = Host.Asset(() => Message("SentMessage", false));
        flm.errorMessageObj = Host.Asset(() => Message("ChatErrorMessage", false));

        // The friends button: child 0 is the notification badge, its child 0 the count.
        Button icon = Ui.Button("FriendPanelIcon", canvas.transform, null, flm.OpenPanel);
        GameObject badge = Ui.Rect("FriendPanelBadge", icon.transform, false);
        Ui.Text("FriendPanelBadgeCount", badge.transform);

        // The selected object (the focused field) that ChatField and TextFieldEnter check on Enter.
        GameObject events = Ui.Obj("EventSystem", canvas.transform);
        events.AddComponent<EventSystem>();
        events.AddComponent<FixNavigation>();
    }

    /// <summary>
    /// Background, Icon and Separator are made first, so the option's button is always child 3 of
    /// its row.
    /// </summary>
    static void Option(Transform options, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject row = Ui.Rect(name + "Option", options);
        Ui.Rect("Background", row.transform).AddComponent<Image>();
        Ui.Rect("Icon", row.transform).AddComponent<Image>();
        Ui.Rect("Separator", row.transform).AddComponent<Image>();
        Ui.Button(name + "OptionButton", row.transform, name, onClick);
    }

    // A friend in the list: pressing it opens the friend's options.
    static GameObject FriendPanel()
    {
        GameObject root = Ui.Rect("FriendPanel");
        root.AddComponent<Image>();
        FriendPanel panel = root.AddComponent<FriendPanel>();
        root.AddComponent<Button>().onClick.AddListener(panel.OpenFriendOptions);
        panel.playerAvatar = Ui.Rect("FriendAvatar", root.transform).AddComponent<Image>();
        // The name Text is linked to the avatar's Image through SpriteName.
        Ui.Text("FriendAvatarName", panel.playerAvatar.transform).gameObject.AddComponent<SpriteName>().image = panel.playerAvatar;
        panel.playerName = Ui.Text("FriendName", root.transform);
        panel.playerStateTxt = Ui.Text("FriendState", root.transform);
        panel.notificationsObj = Ui.Rect("FriendNotifications", root.transform, false);
        Ui.Text("FriendNotificationCount", panel.notificationsObj.transform);
        panel.optionsPivot = Ui.Rect("OptionsPivot", root.transform).transform;
        return root;
    }

    static GameObject Request()
    {
        // The Accept and Decline buttons call methods on the FriendRequest component of this same
        // object.
        GameObject root = Ui.Rect("FriendRequest");
        FriendRequest request = root.AddComponent<FriendRequest>();
        request.friendName = Ui.Text("RequestName", root.transform);
        Ui.Button("AcceptRequestButton", root.transform, "Accept", request.AcceptRequest);
        Ui.Button("DeclineRequestButton", root.transform, "Decline", request.DeclineRequest);
        return root;
    }

    // A chat line: avatar, the space shown instead of it after the first line of a sender, the text.
    static GameObject Message(string name, bool respond)
    {
        GameObject root = Ui.Rect(name);
        root.AddComponent<HorizontalLayoutGroup>();
        MessageScript message = root.AddComponent<MessageScript>();
        message.avatar = Ui.Rect("MessageAvatar", root.transform).AddComponent<Image>();
        message.space = Ui.Rect("MessageSpace", root.transform, false);
        message.text = Ui.Text("MessageText", root.transform);
        // Only when respond is true does the whole message line become a Button that calls
        // RespondMessage.
        if (respond) root.AddComponent<Button>().onClick.AddListener(message.RespondMessage);
        return root;
    }

    // MainMenu: the profile panel (UIManagerMainMenu.panels[3], "ProfileObj" with its fields), the matchmaking
    // blocker, and the avatar choice.
    public static void MainMenu(GameObject canvas)
    {
        // GameObject.Find returns null when no active object is named UIManager, and GetComponent
        // on that null throws here.
        UIManagerMainMenu ui = GameObject.Find("UIManager").GetComponent<UIManagerMainMenu>();
        GameObject profile = Ui.Rect("ProfilePanel", canvas.transform, false);
        // Resize keeps the panels already there and fills the new slots with null. For example, a
        // length of 3 becomes 4, so slot 3 exists for the profile.
        if (ui.panels.Length < 4) System.Array.Resize(ref ui.panels, 4);
        ui.panels[3] = profile;
        GameObject profileObj = Ui.Rect("ProfileObj", profile.transform);
        profileObj.AddComponent<ProfileManager>();
        // The name field also gets a ContentSizeFitter so it sizes itself to its text.
        Field("ProfileName", profileObj.transform, true).AddComponent<ContentSizeFitter>();
        // Each profile object is named after its data key, so the same string is both its name and
        // what GetDataToUI fetches.
        foreach (string data in new[] { "ProfileLevel", "ProfileMmr", "ExperienceTXT", "win_ranked_overall",
            "lose_ranked_overall", "tie_ranked_overall", "winrate_ranked_overall", "win_casual_overall", "lose_casual_overall",
            "tie_casual_overall", "winrate_casual_overall" })
            Field(data, profileObj.transform, true);
        // These three keys get an Image instead of a Text.
        foreach (string data in new[] { "ProfileAvatar", "ProfileMmrIcon", "ProfileExperienceBar" })
            Field(data, profileObj.transform, false);
        Ui.Button("CloseProfileButton", profile.transform, "Close", () => profile.SetActive(false));

        GameObject bloquer = Ui.Rect("MatchMakingBloquer", canvas.transform, false);
        bloquer.AddComponent<Image>();
        // Replaces any blockers already assigned with this single one.
        ui.matchMakingBloquers = new GameObject[] { bloquer };

        AvatarManager avatars = Ui.Rect("AvatarSelection", canvas.transform).AddComponent<AvatarManager>();
        for (int i = 0; i < 4; i++)
        {
            // The copy gives each lambda its own index. Without it, every button would read the
            // shared loop variable, which is 4 after the loop, and pass 4.
            int index = i;
            Ui.Button("Avatar" + i, avatars.transform, "Avatar " + i, () => avatars.ChangeAvatar(index));
        }
    }

    /// <summary>
    /// Adds a Text when text is true and an Image otherwise, then tags the object with its data
    /// key. The object is returned so the caller can add more components.
    /// </summary>
    static GameObject Field(string dataToGet, Transform parent, bool text)
    {
        GameObject go = Ui.Rect(dataToGet, parent);
        if (text) go.AddComponent<Text>(); else go.AddComponent<Image>();
        go.AddComponent<GetDataToUI>().dataToGet = dataToGet;
        return go;
    }
}
