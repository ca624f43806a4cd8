// The scenes in build order, each built as its .unity file would hold it: the objects the scripts find by name,
// the managers with their serialized fields wired, the buttons wired to their handlers. No art.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene(0, "Login", Login);
        Host.RegisterScene(1, "MainMenu", MainMenu);
        Host.RegisterScene(2, "Tutorial", () => { });
        Host.RegisterScene(3, "TutorialBasic", () => { });
        Host.RegisterScene(4, "Game", () => { });
        Host.RegisterScene(5, "TutorialAdvanced", () => { });
    }

    // Login: the persistent managers (each keeps itself with DontDestroyOnLoad; the copy a later load of this
    // scene builds destroys itself, as in Unity), then the log-in, register and recover panels.
    // Creation order is Awake order: SettingsManager.Awake needs PlayerData.instance and FriendListManager.instance.
    static void Login()
    {
        GameObject playerData = Ui.Obj("PlayerData");
        PlayerData pd = playerData.AddComponent<PlayerData>();
        playerData.AddComponent<AchievementManager>();
        Catalogue.Fill(pd);
        pd.factionColors = new Color[] { new Color(0.2f, 0.5f, 1f), new Color(1f, 0.25f, 0.2f), new Color(0.6f, 0.3f, 0.9f), new Color(1f, 0.8f, 0.2f) };

        NetworkManager nm = Ui.Obj("NetworkManager").AddComponent<NetworkManager>();
        nm.serverIP = Program.ServerAddress + "/socket.io/";
        nm.databaseURL = Program.ServerAddress + "/api/";

        Friends();
        Notifications();
        Settings();

        Ui.Obj("MowAlertManager").AddComponent<MowAlertManager>();

        GameObject canvas = Ui.Rect("Canvas");
        DataBaseManager db = Ui.Obj("Database Manager").AddComponent<DataBaseManager>();
        GameObject login = Ui.Rect("LoginPanel", canvas.transform);
        GameObject register = Ui.Rect("RegisterPanel", canvas.transform, false);
        GameObject recover = Ui.Rect("RecoverPanel", canvas.transform, false);
        GameObject loading = Ui.Rect("LoadingPanel", canvas.transform, false);
        db.canvasLogin = login;
        db.canvasRegister = register;
        db.canvasRecover = recover;
        db.canvasLoading = loading;

        Ui.Input("Username", login.transform);
        Ui.Input("Password", login.transform);
        Ui.Button("LoginButton", login.transform, "Log In", db.Login);
        Ui.Button("OpenRegisterButton", login.transform, "Create Account", db.OpenRegister);
        Ui.Button("OpenRecoverButton", login.transform, "Forgot Password?", () => db.OpenPanel(recover));

        Ui.Input("Username", register.transform);
        Ui.Input("Email", register.transform);
        Ui.Input("Password", register.transform);
        Ui.Input("PasswordConfirm", register.transform);
        Ui.Button("RegisterButton", register.transform, "Register", db.Register);
        Ui.Button("BackButton", register.transform, "Back", db.CloseLoadingScreen);

        Ui.Input("Username", recover.transform);
        Ui.Button("RecoverButton", recover.transform, "Recover", db.Recover);
        Ui.Button("BackButton", recover.transform, "Back", db.CloseLoadingScreen);

        Ui.Text("LoadingText", loading.transform, "Loading...");
        Ui.Text("ErrorMessage", canvas.transform);

        GameObject debug = Ui.Rect("DebugPanel", canvas.transform);
        AlertDebugMode debugMode = debug.AddComponent<AlertDebugMode>();
        debugMode.serverIP = Ui.Input("ServerIPField", debug.transform);
        debugMode.databaseURL = Ui.Input("DatabaseURLField", debug.transform);
        Ui.Button("SetServerIPButton", debug.transform, "Set Server IP", debugMode.SetServerIP);
        Ui.Button("SetDatabaseURLButton", debug.transform, "Set Database URL", debugMode.SetDatabaseURL);

        Ui.Obj("NetworkDebugger").AddComponent<NetworkDebugger>().dbManager = db;
    }

    // FriendListManager sits under the persistent canvas it keeps (transform.parent); its child 0 is the side panel.
    static void Friends()
    {
        GameObject canvas = Ui.Rect("FriendsCanvas");
        GameObject managerObj = Ui.Rect("FriendListManager", canvas.transform);
        GameObject side = Ui.Rect("FriendSidePanel", managerObj.transform, false);
        FriendListManager flm = managerObj.AddComponent<FriendListManager>();
        flm.friendSidePanel = Ui.Movement(side, new Vector3(-400, 0, 0)); // Awake adds the open position (point 1)

        flm.separatorOnline = Ui.Rect("OnlineSeparator", side.transform).GetComponent<RectTransform>();
        flm.onlineText = Ui.Text("OnlineText", flm.separatorOnline, "Online (0)");
        flm.separatorOffline = Ui.Rect("OfflineSeparator", side.transform).GetComponent<RectTransform>();
        flm.offlineText = Ui.Text("OfflineText", flm.separatorOffline, "Offline (0)");
        flm.requestNotifications = Ui.Rect("RequestNotifications", side.transform, false);
        Ui.Text("RequestCount", flm.requestNotifications.transform);
        flm.chatNotifications = Ui.Rect("ChatNotifications", side.transform, false);
        Ui.Text("ChatCount", flm.chatNotifications.transform);
        Ui.Button("OpenFriendInviteButton", side.transform, "Add Friend", flm.OpenFriendInvite);
        Ui.Button("OpenFriendRequestsButton", side.transform, "Requests", flm.OpenFriendRequests);
        Ui.Button("CloseFriendsButton", side.transform, "Close", flm.ClosePanel);

        flm.friendOptions = Ui.Rect("FriendOptions", canvas.transform, false).GetComponent<RectTransform>();
        flm.friendOptionsMinimum = Ui.Rect("FriendOptionsMinimum", canvas.transform).GetComponent<RectTransform>();
        flm.blackScreen = Ui.Fade(Ui.Rect("FriendsBlack", canvas.transform), 0.8f);

        GameObject invite = Ui.Rect("FriendInvite", canvas.transform);
        flm.friendInvite = Ui.Scaling(invite);
        Ui.Input("AddFriendField", invite.transform);
        Ui.Button("AddFriendButton", invite.transform, "Send Request", flm.AddFriend);
        Ui.Button("CloseFriendInviteButton", invite.transform, "Close", flm.CloseFriendInvite);

        GameObject requests = Ui.Rect("FriendRequests", canvas.transform);
        flm.friendRequests = Ui.Scaling(requests);
        flm.friendRequestParent = Ui.Rect("FriendRequestList", requests.transform).transform;
        Ui.Button("CloseFriendRequestsButton", requests.transform, "Close", flm.CloseFriendRequests);

        flm.chatObj = Ui.Rect("Chat", canvas.transform, false);
        flm.chatObject = Ui.Movement(flm.chatObj, new Vector3(0, -400, 0), Vector3.zero);

        // The friends button: child 0 is the notification badge, its child 0 the count.
        Button icon = Ui.Button("FriendPanelIcon", canvas.transform, null, flm.OpenPanel);
        GameObject badge = Ui.Rect("FriendPanelBadge", icon.transform, false);
        Ui.Text("FriendPanelBadgeCount", badge.transform);
    }

    static void Notifications()
    {
        GameObject canvas = Ui.Rect("NotificationCanvas");
        NotificationManager nm = canvas.AddComponent<NotificationManager>();
        nm.notificationPanel = Ui.Rect("NotificationPanel", canvas.transform).GetComponent<RectTransform>();
        nm.notificationPanel.anchoredPosition3D = new Vector3(-318.4f, -17.7f, 0);
        nm.notificationText = Ui.Text("NotificationText", nm.notificationPanel);
        nm.achievementPanel = Ui.Rect("AchievementPanel", canvas.transform).GetComponent<RectTransform>();
        nm.achievementPanel.anchoredPosition3D = new Vector3(0, 34f, 0);
        nm.achievementName = Ui.Text("AchievementName", nm.achievementPanel);
        nm.achieveMentDescription = Ui.Text("AchievementDescription", nm.achievementPanel);
        nm.achievementIcon = Ui.Rect("AchievementIcon", nm.achievementPanel).AddComponent<Image>();
    }

    // SettingsManager: child 0 the backdrop (AlphaFade), child 1 the window (ObjectScaling) with its buttons.
    static void Settings()
    {
        GameObject root = Ui.Rect("Settings");
        GameObject black = Ui.Rect("SettingsBlack", root.transform);
        GameObject window = Ui.Rect("SettingsWindow", root.transform);
        SettingsManager sm = root.AddComponent<SettingsManager>();
        Ui.Fade(black, 0.8f);
        Ui.Scaling(window);
        sm.surrenderButton = Ui.Button("SurrenderButton", window.transform, "Surrender", sm.Surrender).gameObject;
        sm.logOutButton = Ui.Button("LogOutButton", window.transform, "Log Out", sm.LogOut).gameObject;
        Button music = Ui.Button("MuteMusicButton", window.transform, null, sm.MusicButton);
        sm.muteMusicButton = music.gameObject;
        sm.textMusic = Ui.Text("Label", music.transform);
        Button sfx = Ui.Button("MuteSfxButton", window.transform, null, sm.SfxButton);
        sm.muteSfxButton = sfx.gameObject;
        sm.textSfx = Ui.Text("Label", sfx.transform);
        Ui.Button("CloseSettingsButton", window.transform, "Close", sm.ClosePanel);
        Ui.Button("SettingsButton", root.transform, "Settings", sm.OpenPanel);
    }

    // MainMenu: the player's data (GetDataToUI) and what NetworkManager finds here (matchmaking canvas, UIManager).
    static void MainMenu()
    {
        GameObject canvas = Ui.Rect("Canvas");
        GameObject info = Ui.Rect("PlayerInfo", canvas.transform);
        Data("PlayerAvatar", info.transform, "PlayerAvatar", false);
        Data("PlayerName", info.transform, "PlayerName");
        Data("PlayerLevel", info.transform, "PlayerLevelText");
        Data("PlayerTitle", info.transform, "PlayerLevelAchieve");
        Data("Experience", info.transform, "ExperienceTXT");
        Data("ExperienceBar", info.transform, "ExperienceBar", false);
        Data("Energy", info.transform, "Energy");
        Data("DNA", info.transform, "ADN");
        Data("Packs", info.transform, "Packs");

        Ui.Obj("UIManager").AddComponent<UIManagerMainMenu>();

        // "Matchmaking UI": child 0 the panel (hidden), its child 2 the MatchmakingUI status text with child 0 the timer.
        GameObject matchmaking = Ui.Rect("Matchmaking UI", canvas.transform);
        GameObject panel = Ui.Rect("MatchmakingPanel", matchmaking.transform, false);
        Ui.Text("MatchmakingTitle", panel.transform, "Matchmaking");
        Ui.Button("CancelMatchMakingButton", panel.transform, "Cancel", () => NetworkManager.instance.CancelMatchMaking());
        Text status = Ui.Text("MatchmakingStatus", panel.transform, "Searching for an opponent...");
        status.gameObject.AddComponent<MatchmakingUI>();
        Ui.Text("MatchmakingTimer", status.transform);
    }

    static void Data(string name, Transform parent, string dataToGet, bool text = true)
    {
        GameObject go = Ui.Rect(name, parent);
        if (text) go.AddComponent<Text>(); else go.AddComponent<Image>();
        go.AddComponent<GetDataToUI>().dataToGet = dataToGet;
    }
}
