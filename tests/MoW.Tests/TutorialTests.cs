/*
 * Plays the tutorial scenes through animation events and button clicks, checking scores,
 * completion markers, faction-choice rewards and the account on the server. NewPlayer registers an
 * account without marking the basic tutorial done, so its log-in lands in TutorialBasic; the other
 * tests use TestGame.NewAccount, log in to the main menu and reach the tutorial screen through
 * ToTutorialScreen. ChooseFaction waits for the tutorial window's card lists before choosing a
 * faction, then confirms and waits for the main menu's greeting.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// A separate counter with the "tut" prefix, so these names never clash with those
    /// TestGame.NewAccount makes.
    /// </summary>
    static int accountCount;

    // A new account as registration leaves it: the basic tutorial not done.
    static string NewPlayer(TestGame game)
    {
        string name = "tut" + (++accountCount) + "x" + Environment.ProcessId;
        TestGame.Post("register", "name=&username=" + name + "&mail=" + name + "@mow.test&password=pass" + name);
        game.Run("type Username " + name);
        game.Run("type Password pass" + name);
        game.Run("click LoginButton");
        // Because the basic tutorial is not marked done, the log-in goes straight to
        // TutorialBasic.
        game.Until(() => game.Scene == "TutorialBasic", 20);
        return name;
    }

    /// <summary>
    /// Prefers a TextMeshPro text and falls back to a TextMesh when the object has none.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>()?.text ?? GameObject.Find(name).GetComponent<TextMesh>().text;

    // From the main menu: the basic tutorial (GoToTutorial), whose end leads to the tutorials screen.
    static void ToTutorialScreen(TestGame game)
    {
        game.Run("click PlayBasicTutorialButton");
        game.Until(() => game.Scene == "TutorialBasic");
        // Fires the animation event directly instead of waiting for the clip to reach it.
        game.Run("event ContinueToTutorialMenu");
        game.Until(() => game.Scene == "Tutorial");
        game.Frames(0.2);
    }

    static void ChooseFaction(TestGame game, string button)
    {
        TutorialWindow window = GameObject.Find("Canvas").GetComponent<TutorialWindow>();
        // All three faction lists must hold their 20 cards before a faction is clicked; clicking
        // earlier would show an incomplete card list.
        game.Until(() => window.dawnlightCardsId.Count == 20 && window.razorcorpCardsId.Count == 20);
        game.Run("click " + button);
        game.Frames(0.3);
        Assert.Equal(20, GameObject.Find("Cards").transform.childCount);
        game.Run("click FactionConfirmButton");
        // The menu counts as ready only once the greeting containing "RECRUIT" is on screen.
        game.Until(() => game.Scene == "MainMenu" && game.Screen().Contains("RECRUIT"));
    }

    [Fact]
    public void NewAccountPlaysTheBasicTutorialToTheTutorialScreen()
    {
        using var game = new TestGame();
        NewPlayer(game);
        // Each event stands in for the point in the clip where the game would raise it.
        game.Run("event YourTurnAnimation");
        game.Run("event UpdateP1Score");
        game.Run("event UpdateP1Score");
        game.Run("event PauseAnim");
        game.Run("event UpdateP2Score"); // the clip is paused: no event
        Assert.Equal("0", Text("P2Score"));
        // Tapping resumes the clip, so the next score event is handled again.
        game.Run("click TapToContinue");
        game.Run("event OpponentTurnAnimation");
        game.Run("event UpdateP2Score");
        Assert.Equal("7", Text("P1Score"));
        Assert.Equal("1", Text("P2Score"));
        Assert.Contains("TurnText: Opponent Turn", game.Screen());
        // After 2.5 seconds the turn banner and the tap prompt must both be gone.
        game.Frames(2.5);
        Assert.Null(GameObject.Find("TurnBanner"));
        Assert.Null(GameObject.Find("TapToContinue"));
        game.Run("event CompleteBasicTutorial");
        game.Run("event ContinueToTutorialMenu");
        game.Until(() => game.Scene == "Tutorial");
        game.Frames(0.2);
        // Only the basic tutorial is marked done on the tutorial screen.
        Assert.NotNull(GameObject.Find("BasicCompleted"));
        Assert.Null(GameObject.Find("AdvancedCompleted"));
    }

    [Fact]
    public void ChoosingAStarterFactionUnlocksItsDeckAndTheMenuGreetsOnce()
    {
        using var game = new TestGame();
        string name = NewPlayer(game);
        // Completes the basic tutorial at once instead of playing its events.
        game.Run("event CompleteBasicTutorial");
        game.Run("event ContinueToTutorialMenu");
        game.Until(() => game.Scene == "Tutorial");
        game.Frames(0.2);
        game.Run("click ChooseFactionButton");
        // Choosing a faction before the advanced tutorial asks for confirmation first.
        game.Until(() => game.Screen().Contains("you haven't done the advanced tutorial yet."));
        game.Run("click AlertConfirmButton");
        game.Run("click RazorcorpStoryButton");
        game.Until(() => game.Screen().Contains("AlertTitle: RAZORCORP STORY"));
        game.Run("click AlertOkButton");
        ChooseFaction(game, "RazorcorpButton");

        string screen = game.Screen();
        Assert.Contains("WELCOME RAZORCORP RECRUIT", screen);
        // The basic tutorial alone is rewarded with 250 credits; the advanced test expects 500.
        Assert.Contains("RewardCredits: x250", screen);
        string account = TestGame.Get("users/" + name);
        Assert.Contains("\"basic_tutorial_completed\":1", account);
        Assert.Contains("\"advanced_tutorial_completed\":0", account);
        // The same "02-" prefix is expected in first_deck and in the cards unlocked for the chosen
        // faction.
        Assert.Contains("\"first_deck\":\"02-", account);
        Assert.Contains("\"unlocked_decks\":\"razorcorp\"", account);
        Assert.Contains("02-", TestGame.Get("unlocked_cards/" + name + "/razorcorp"));
        Assert.Equal("razorcorp", PlayerData.instance.factionSelectedTutorial);

        // After the welcome is dismissed, a later return to the main menu must not show the reward
        // alert again.
        game.Run("click AlertOkButton");
        ToTutorialScreen(game);
        game.Run("click MainMenuButton");
        game.Until(() => game.Scene == "MainMenu");
        game.Frames(0.5);
        Assert.Null(GameObject.Find("AlertTutorialReward(Clone)"));
    }

    [Fact]
    public void AdvancedTutorialAsksOnlyWhenReplayedAndDoublesTheReward()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("adv");
        game.LogIn(name);
        ToTutorialScreen(game);
        game.Run("click AdvancedTutorialButton");
        game.Until(() => game.Scene == "TutorialAdvanced");
        game.Run("event UpdateP1ScoreAdvanced");
        game.Run("event UpdateP2ScoreAdvanced");
        // Scores and card values after one advanced score event for each player.
        Assert.Equal("5", Text("P1Score"));
        Assert.Equal("3", Text("CardToDecreaseScore"));
        Assert.Equal("Red", GameObject.Find("CardToDecreaseScore").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("19", Text("CardToIncreaseScore"));
        game.Run("event CompleteAdvancedTutorial");
        game.Run("event ContinueToTutorialMenu");
        game.Until(() => game.Scene == "Tutorial");
        game.Frames(0.2);
        Assert.NotNull(GameObject.Find("AdvancedCompleted"));

        game.Run("click AdvancedTutorialButton");
        // Replaying a finished advanced tutorial asks first, and cancelling stays on the tutorial
        // screen.
        game.Until(() => game.Screen().Contains("play the advanced tutorial again?"));
        game.Run("click AlertCancelButton");
        game.Frames(0.3);
        Assert.Equal("Tutorial", game.Scene);
        // The balance is read before the choice, so the check below compares against it.
        int currency = PlayerData.instance.localPlayer.common_currency;
        game.Run("click ChooseFactionButton"); // no confirmation once the advanced tutorial is done
        ChooseFaction(game, "DawnlightButton");

        // The screen shows a 500-credit reward, while the local balance is expected to rise by 250
        // from the value read before.
        Assert.Contains("RewardCredits: x500", game.Screen());
        Assert.Equal(currency + 250, PlayerData.instance.localPlayer.common_currency);
        Assert.Contains("\"advanced_tutorial_completed\":1", TestGame.Get("users/" + name));
    }

    [Fact]
    public void FailedUnlockStaysOnTheFactionSelect()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("unl");
        game.LogIn(name);
        ToTutorialScreen(game);
        game.Run("click ChooseFactionButton");
        game.Run("click AlertConfirmButton");
        TutorialWindow window = GameObject.Find("Canvas").GetComponent<TutorialWindow>();
        game.Until(() => window.shadowcellCardsId.Count == 20);
        // Points the game's requests at a loopback port where no test server listens, so the
        // unlock request fails.
        NetworkManager.instance.databaseURL = "http://127.0.0.1:9/api/";
        game.Run("click ShadowcellButton");
        game.Frames(0.3);
        game.Run("click FactionConfirmButton");
        // The loading screen hides once the failed request has been handled.
        game.Until(() => !window.loadingScreen.activeSelf);
        game.Frames(0.3);
        Assert.Equal("Tutorial", game.Scene);
        // A failed unlock stays on the tutorial screen, never sets the after-tutorial flag and
        // leaves the faction off the server account.
        Assert.False(PlayerData.instance.firstLoginAfterTutorial);
        Assert.DoesNotContain("shadowcell", TestGame.Get("users/" + name));
    }

    [Fact]
    public void AdvancedTutorialFromTheMenuReturnsToTheMenu()
    {
        using var game = new TestGame();
        game.LogIn(TestGame.NewAccount("btn"));
        game.Run("click PlayAdvancedTutorialButton"); // SimpleLoadScene: fades, then the advanced tutorial, then the menu
        game.Until(() => game.Scene == "TutorialAdvanced", 5);
        game.Run("event ContinueToTutorialMenu");
        game.Until(() => game.Scene == "MainMenu");
    }

    [Fact]
    public void TutorialsButtonOpensTheTutorialScreen()
    {
        using var game = new TestGame();
        game.LogIn(TestGame.NewAccount("btn"));
        game.Run("mouse TutorialsButton down"); // LoadTutorial: SceneLoader.scene = 2
        game.Run("mouse TutorialsButton up");
        game.Until(() => game.Scene == "Tutorial");
    }
}
