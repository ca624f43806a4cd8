/*
 * Checks the account flow of the login, register and recover screens. Each test drives a TestGame
 * with text commands such as "click", "type" and "key", then reads the screen text, the scene
 * name, PlayerPrefs or the server's HTTP replies. Most tests first make a fresh server account
 * with TestGame.NewAccount. Results are awaited with game.Until, which polls a condition because
 * the screen changes only after later frames.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests
{
    [Fact]
    public void LoginReplyParsesIntoAnAccount()
    {
        // A login reply as JSON. first_deck is a single string of card IDs joined by commas, so
        // the split below counts two IDs.
        string reply = "{\"id\":7,\"username\":\"ana\",\"mmr\":1000,\"level\":3,\"common_currency\":250,\"first_deck\":\"01-1-001,01-2-002\",\"unlocked_decks\":\"\"}";
        MowAccount account = MowAccount.CreateFromJSON(reply);
        Assert.Equal("ana", account.username);
        Assert.Equal(3, account.level);
        Assert.Equal(250, account.common_currency);
        Assert.Equal(2, account.first_deck.Split(',').Length);
    }

    static void FillRegister(TestGame game, string name, string password, string confirm)
    {
        game.Run("type Username " + name);
        game.Run("type Email " + name + "@mow.test");
        game.Run("type Password " + password);
        game.Run("type PasswordConfirm " + confirm);
        game.Run("click RegisterButton");
    }

    [Fact]
    public void RegisterCreatesAnAccountThatCanLogIn()
    {
        using var game = new TestGame();
        // The process ID makes the name differ from run to run. The stored user is then read back
        // over HTTP at "users/" plus the name.
        string name = "reg" + Environment.ProcessId;
        game.Run("click OpenRegisterButton");
        FillRegister(game, name, "secret1", "secret1");
        game.Until(() => game.Screen().Contains("Account Created!"));
        Assert.Contains("\"username\":\"" + name + "\"", TestGame.Get("users/" + name));
    }

    [Fact]
    public void RegisterRefusesBadInputAndATakenName()
    {
        using var game = new TestGame();
        string taken = TestGame.NewAccount("taken");
        game.Run("click OpenRegisterButton");
        // Each tuple holds a username, password, confirmation and expected message. Each breaks
        // one rule, so the message can come only from that rule. The last tuple reuses a name
        // registered just before.
        var cases = new[]
        {
            ("okname", "secret1", "secret2", "The password does not match."),
            ("okname", "abc", "abc", "The password need to have at least 4 characters."),
            ("ab", "secret1", "secret1", "The username need to have at least 3 characters."),
            ("bad$name", "secret1", "secret1", "The username has invalid characters."),
            (taken, "secret1", "secret1", "That username is already in use."),
        };
        foreach (var (name, password, confirm, message) in cases)
        {
            FillRegister(game, name, password, confirm);
            game.Until(() => game.Screen().Contains(message));
            // Every alert still shown is destroyed so its text cannot satisfy the next case's
            // wait. Unity destroys objects at the end of the frame, hence the 0.1 s of frames
            // after it.
            foreach (MowDefaultAlert alert in UnityEngine.Object.FindObjectsOfType(typeof(MowDefaultAlert))) UnityEngine.Object.Destroy(alert.gameObject);
            game.Frames(0.1);
            if (!GameObject.Find("RegisterButton")) game.Run("click OpenRegisterButton");
        }
    }

    [Fact]
    public void LogInShowsThePlayerInTheMainMenu()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        game.LogIn(name);
        string screen = game.Screen();
        Assert.Contains(name, screen);
        Assert.Contains("LVL 1", screen);
        Assert.Equal(name, PlayerPrefs.GetString("Username"));
    }

    [Fact]
    public void WrongPasswordStaysOnLogin()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        game.Run("type Username " + name);
        game.Run("type Password nope");
        game.Run("click LoginButton");
        game.Until(() => GameObject.Find("ErrorMessage").GetComponent<Text>().text == "Wrong email or password.");
        Assert.Equal("Login", game.Scene);
    }

    [Fact]
    public void SameAccountTwiceIsRefused()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        using var other = new ClientWebSocket();
        other.ConnectAsync(new Uri(TestGame.Url.Replace("http", "ws") + "/socket.io/"), CancellationToken.None).Wait();
        // A "play" event naming the account makes the server see that name as online. The 300 ms
        // sleep leaves it time before the game's login.
        byte[] play = Encoding.UTF8.GetBytes("[\"play\",{\"name\":\"" + name + "\",\"avatar\":\"0\",\"mmr\":1000,\"level\":1,\"experience\":0}]");
        other.SendAsync(play, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        Thread.Sleep(300);
        game.Run("type Username " + name);
        game.Run("type Password pass" + name);
        game.Run("click LoginButton");
        game.Until(() => game.Screen().Contains("That account is already online!"));
        Assert.Equal("Login", game.Scene);
    }

    [Fact]
    public void RecoverAnswersForUnknownAndKnownUsers()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        game.Run("click OpenRecoverButton");
        game.Run("type Username nobody" + Environment.ProcessId);
        game.Run("click RecoverButton");
        game.Until(() => game.Screen().Contains("The user entered does not exist."));
        game.Run("click AlertOkButton");
        game.Frames(0.5);
        if (!GameObject.Find("RecoverButton")) game.Run("click OpenRecoverButton");
        game.Run("type Username " + name);
        game.Run("click RecoverButton");
        game.Until(() => game.Screen().Contains("Check your email to recover your password."));
    }

    [Fact]
    public void LogOutReturnsToLoginAndForgetsThePassword()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        game.LogIn(name);
        Assert.False(PlayerPrefs.HasKey("Password"));
        game.Run("click LogOutButton");
        game.Until(() => game.Scene == "Login");
        Assert.False(PlayerPrefs.HasKey("Password"));
    }

    [Fact]
    public void DebugModePointsTheGameAtAnotherServer()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount();
        // The database URL points at a local address the test expects to refuse connections, so
        // the login shows the connection message.
        game.Run("type DatabaseURLField http://127.0.0.1:9/api/");
        game.Run("click SetDatabaseURLButton");
        game.Run("type Username " + name);
        game.Run("type Password pass" + name);
        game.Run("click LoginButton");
        game.Until(() => game.Screen().Contains("Could not connect to the server"));
        // The field takes host and port without the scheme. NetworkManager must rebuild the full
        // URL, including "/socket.io/".
        game.Run("type ServerIPField " + TestGame.Url.Substring("http://".Length));
        game.Run("click SetServerIPButton");
        Assert.Equal(TestGame.Url + "/socket.io/", NetworkManager.instance.serverIP);
    }

    [Fact]
    public void FastLoginUsesTheDebugAccount()
    {
        // The debug account is registered and flagged with basic_tutorial_completed over HTTP
        // before the game starts.
        TestGame.Post("register", "name=&username=DebugUserA&mail=debuga@mow.test&password=<DEBUG_USER_A_PASSWORD>");
        TestGame.Post("users/DebugUserA/basic_tutorial_completed/1", "1");
        using var game = new TestGame();
        // Shift+N starts the fast login. The wait has a limit of 20 and needs both the main menu
        // and the loaded stats.
        game.Run("key shift N");
        game.Until(() => game.Scene == "MainMenu" && PlayerData.instance.hasLoadedStats, 20);
        Assert.Equal("DebugUserA", PlayerData.instance.localPlayer.playerName);
    }
}
