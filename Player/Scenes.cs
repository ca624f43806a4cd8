// The scenes in build order, each built as its .unity file would hold it: the objects the scripts find by name,
// the managers with their serialized fields wired, the buttons wired to their handlers. No art.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Each scene gets its build index and the name it is loaded by. Program calls this before
        // Host.LoadScene("Login"), so every builder must be registered before the first load.
        Host.RegisterScene(0, "Login", Login);
        Host.RegisterScene(1, "MainMenu", MainMenu);
        Host.RegisterScene(2, "Tutorial", TutorialScenes.Tutorial);
        Host.RegisterScene(3, "TutorialBasic", TutorialScenes.TutorialBasic);
        Host.RegisterScene(4, "Game", MatchScene.Build);
        Host.RegisterScene(5, "TutorialAdvanced", TutorialScenes.TutorialAdvanced);
    }

    // Login: the persistent managers (each keeps itself with DontDestroyOnLoad; the copy a later load of this
    // scene builds destroys itself, as in Unity), then the log-in, register and recover panels.
    // Creation order is Awake order: SettingsManager.Awake needs PlayerData.instance and FriendListManager.instance.
    static void Login()
    {
        // PlayerData is created first so its instance exists before the managers built below wake.
        // AchievementManager and the catalogue go onto the same object.
        GameObject playerData = Ui.Obj("PlayerData");
        PlayerData pd = playerData.AddComponent<PlayerData>();
        MenuShop.Achievements(playerData.AddComponent<AchievementManager>());
        Catalogue.Fill(pd);
        pd.factionColors = new Color[] { new Color(0.2f, 0.5f, 1f), new Color(1f, 0.25f, 0.2f), new Color(0.6f, 0.3f, 0.9f), new Color(1f, 0.8f, 0.2f) };

        NetworkManager nm = Ui.Obj("NetworkManager").AddComponent<NetworkManager>();
        nm.serverIP = Program.ServerAddress + "/socket.io/";
        nm.databaseURL = Program.ServerAddress + "/api/";

        MenuFriends.Persistent();
        Notifications();
        // Settings is built after PlayerData and the friends' persistent part, as the Awake order
        // noted above requires.
        Settings();

        Ui.Obj("MowAlertManager").AddComponent<MowAlertManager>();

        GameObject canvas = Ui.Rect("Canvas");
        // The database manager holds the four panels and switches between them. Only LoginPanel
        // starts active; the other three are created inactive.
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
        // The lambda captures the recover panel itself, so this button opens that panel through
        // the generic OpenPanel.
        Ui.Button("OpenRecoverButton", login.transform, "Forgot Password?", () => db.OpenPanel(recover));

        // These input names repeat the login panel's "Username" and "Password". Only the parent
        // panel tells them apart.
        Ui.Input("Username", register.transform);
        Ui.Input("Email", register.transform);
        Ui.Input("Password", register.transform);
        Ui.Input("PasswordConfirm", register.transform);
        Ui.Button("RegisterButton", register.transform, "Register", db.Register);
        // Both Back buttons, here and on the recover panel, call CloseLoadingScreen rather than
        // opening the login panel directly.
        Ui.Button("BackButton", register.transform, "Back", db.CloseLoadingScreen);

        Ui.Input("Username", recover.transform);
        Ui.Button("RecoverButton", recover.transform, "Recover", db.Recover);
        Ui.Button("BackButton", recover.transform, "Back", db.CloseLoadingScreen);

        Ui.Text("LoadingText", loading.transform, "Loading...");
        // ErrorMessage sits directly under the canvas, outside the panels that get switched on and
        // off.
        Ui.Text("ErrorMessage", canvas.transform);

        GameObject debug = Ui.Rect("DebugPanel", canvas.transform);
        AlertDebugMode debugMode = debug.AddComponent<AlertDebugMode>();
        // AlertDebugMode reads these two fields when its Set buttons are pressed. The panel is
        // built active, beside the login panel.
        debugMode.serverIP = Ui.Input("ServerIPField", debug.transform);
        debugMode.databaseURL = Ui.Input("DatabaseURLField", debug.transform);
        Ui.Button("SetServerIPButton", debug.transform, "Set Server IP", debugMode.SetServerIP);
        Ui.Button("SetDatabaseURLButton", debug.transform, "Set Database URL", debugMode.SetDatabaseURL);

        Ui.Obj("NetworkDebugger").AddComponent<NetworkDebugger>().dbManager = db;
    }

    static void Notifications()
    {
        GameObject canvas = Ui.Rect("NotificationCanvas");
        NotificationManager nm = canvas.AddComponent<NotificationManager>();
        // Ui.Rect gives the object a RectTransform, so GetComponent<RectTransform> always finds
        // one here. Its position is set after parenting.
        nm.notificationPanel = Ui.Rect("NotificationPanel", canvas.transform).GetComponent<RectTransform>();
        nm.notificationPanel.anchoredPosition3D = new Vector3(-318.4f, -17.7f, 0);
        nm.notificationText = Ui.Text("NotificationText", nm.notificationPanel);
        nm.achievementPanel = Ui.Rect("AchievementPanel", canvas.transform).GetComponent<RectTransform>();
        nm.achievementPanel.anchoredPosition3D = new Vector3(0, 34f, 0);
        nm.achievementName = Ui.Text("AchievementName", nm.achievementPanel);
        nm.achieveMentDescription = Ui.Text("AchievementDescription", nm.achievementPanel);
        // The icon gets its own Image on a new child of the achievement panel, next to the name
        // and description texts.
        nm.achievementIcon = Ui.Rect("AchievementIcon", nm.achievementPanel).AddComponent<Image>();
    }

    // SettingsManager: child 0 the backdrop (AlphaFade), child 1 the window (ObjectScaling) with its buttons.
    static void Settings()
    {
        GameObject root = Ui.Rect("Settings");
        GameObject black = Ui.Rect("SettingsBlack", root.transform);
        GameObject window = Ui.Rect("SettingsWindow", root.transform);
        // SettingsManager is added only after both children exist, because AddComponent wakes it
        // at once and it works with child 0 and child 1.
        SettingsManager sm = root.AddComponent<SettingsManager>();
        Ui.Fade(black, 0.8f);
        Ui.Scaling(window);
        sm.surrenderButton = Ui.Button("SurrenderButton", window.transform, "Surrender", sm.Surrender).gameObject;
        sm.logOutButton = Ui.Button("LogOutButton", window.transform, "Log Out", sm.LogOut).gameObject;
        // A null label makes Ui.Button add no "Label". The label is created on the next lines so
        // the manager can keep it as textMusic, and likewise textSfx below.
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
        // Avatar and experience bar are Images (text false); the rest are Texts. The last argument
        // is the GetDataToUI key, which does not always match the object's name, e.g. "DNA" reads
        // "ADN".
        Data("PlayerAvatar", info.transform, "PlayerAvatar", false);
        Data("PlayerName", info.transform, "PlayerName");
        Data("PlayerLevel", info.transform, "PlayerLevelText");
        Data("PlayerTitle", info.transform, "PlayerLevelAchieve");
        Data("Experience", info.transform, "ExperienceTXT");
        Data("ExperienceBar", info.transform, "ExperienceBar", false);
        Data("Energy", info.transform, "Energy");
        Data("DNA", info.transform, "ADN");
        Data("Packs", info.transform, "Packs");

        // UIManager has no fields to wire; the menu helpers below build their own parts onto the
        // same canvas.
        Ui.Obj("UIManager").AddComponent<UIManagerMainMenu>();
        MenuFriends.MainMenu(canvas);
        MenuCollection.MainMenu(canvas.transform);
        MenuVersus.MainMenu(canvas.transform);

        // "Matchmaking UI": child 0 the panel (hidden), its child 2 the MatchmakingUI status text with child 0 the timer.
        GameObject matchmaking = Ui.Rect("Matchmaking UI", canvas.transform);
        GameObject panel = Ui.Rect("MatchmakingPanel", matchmaking.transform, false);
        // The panel's children, in order: title 0, cancel button 1, status 2. That is the child 2
        // named above.
        Ui.Text("MatchmakingTitle", panel.transform, "Matchmaking");
        // NetworkManager.instance is looked up at click time, so the call reaches the persistent
        // manager built in Login.
        Ui.Button("CancelMatchMakingButton", panel.transform, "Cancel", () => NetworkManager.instance.CancelMatchMaking());
        Text status = Ui.Text("MatchmakingStatus", panel.transform, "Searching for an opponent...");
        status.gameObject.AddComponent<MatchmakingUI>();
        // The timer is the status text's child 0, as MatchmakingUI expects it.
        Ui.Text("MatchmakingTimer", status.transform);
        TutorialScenes.MainMenu(canvas.transform);
        MenuShop.MainMenu(canvas.transform);
    }

    /// <summary>
    /// Builds one player-data display: a Rect under the parent with a Text, or an Image when text
    /// is false. Then it adds GetDataToUI with the key to show.
    /// </summary>
    static void Data(string name, Transform parent, string dataToGet, bool text = true)
    {
        GameObject go = Ui.Rect(name, parent);
        if (text) go.AddComponent<Text>(); else go.AddComponent<Image>();
        // GetDataToUI is added after the Text or Image, so that component already exists on the
        // object when it wakes.
        go.AddComponent<GetDataToUI>().dataToGet = dataToGet;
    }
}
