/*
 * Drives a logged-in game through pack opening, starter-deck purchases, achievements, the level
 * bar and the settings screen, checking both the in-memory PlayerData and what the game server
 * stored. Each test builds a TestGame, creates an account over HTTP, logs in, then issues named
 * button commands and waits with Until while frames run. Server state is read back with
 * TestGame.Get and matched as JSON substrings, so the assertions depend on the exact field
 * spelling, quoting and order the server writes. StarterDeckShownAtOnce is shared by both
 * starter-deck tests and expects the shop to be open when called.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Unity's GameObject.Find skips inactive objects, so this also tells whether a panel or button
    /// is currently shown.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Expected DNA for a duplicate card by rarity: action 5, neutral 10, epic 20, any other rarity
    /// 40; e.g. a duplicate neutral plus a duplicate epic give 30.
    /// </summary>
    static int Dna(Rarities rarity) => rarity == Rarities.action ? 5 : rarity == Rarities.neutral ? 10 : rarity == Rarities.epic ? 20 : 40;

    [Fact]
    public void OpenAPackPickThreeThenNoPackLeftIsRefused()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("pack");
        game.LogIn(name);
        game.Run("click OpenPacksButton");
        game.Until(() => Active("OpenPackButton"));
        game.Run("click OpenPackButton");
        OpenPackManager pm = UnityEngine.Object.FindObjectOfType<OpenPackManager>();
        // Length alone is not enough: every slot must also be filled before its Button is clicked
        // below.
        game.Until(() => pm.allCards.Length == 5 && pm.allCards.All(c => c != null));
        Assert.Equal(5, pm.allCards.Length);
        // The pack counter already reads zero once the only pack is open, before any pick is
        // confirmed.
        Assert.Equal("0", GameObject.Find("Packs").GetComponent<Text>().text);

        // Two picks: no confirm; a fourth pick is ignored.
        foreach (PackCard c in pm.allCards.Take(2)) c.GetComponent<Button>().onClick.Invoke();
        Assert.False(Active("ConfirmPackButton"));
        foreach (PackCard c in pm.allCards.Skip(2)) c.GetComponent<Button>().onClick.Invoke();
        // Of the three clicks on cards three to five only the first counts, so exactly three of
        // the five end up selected.
        Assert.Equal(3, pm.allCards.Count(c => c.selected));
        Assert.True(Active("ConfirmPackButton"));

        // Copied before confirming, because confirming adds the picked IDs to unlockedCards; a
        // live view would then count every pick as a duplicate.
        var owned = PlayerData.instance.unlockedCards.ToList();
        var picked = pm.allCards.Where(c => c.selected).ToList();
        // Only picks the account already owned earn DNA, e.g. owned action and epic picks give 5 +
        // 20 = 25; a new account starts at zero premium currency, so the total is the expected
        // balance.
        int dna = picked.Where(c => owned.Contains(c.ID)).Sum(c => Dna(c.rarity));
        game.Run("click ConfirmPackButton");
        game.Until(() => Active("ContinuePackButton"));
        Assert.Equal(dna, PlayerData.instance.localPlayer.premium_currency);
        Assert.All(picked, c => Assert.Contains(c.ID, PlayerData.instance.unlockedCards));
        // The server's pending-pack list must be emptied before the profile is read, so the stored
        // currency reflects the confirmed pack.
        game.Until(() => TestGame.Get("pending_packs/" + name) == "[]");
        Assert.Contains("\"premium_currency\":" + dna, TestGame.Get("profile/" + name));

        game.Run("click ContinuePackButton");
        game.Until(() => Active("OpenPackButton"));
        game.Run("click OpenPackButton");
        // With no pack left, the next open is refused with the game's error message.
        game.Until(() => game.Screen().Contains("There was an error openning the pack."));
    }

    [Fact]
    public void StarterDeckForInGameCurrencyUnlocksUntilTheCurrencyRunsOut()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("deck");
        game.LogIn(name); // 750 energy
        game.Run("click OpenShopButton");
        game.Run("click BuyAlphaguardDeckEnergyButton");
        // The Alphaguard deck takes 500 of the 750 energy, leaving 250.
        game.Until(() => PlayerData.instance.localPlayer.common_currency == 250);
        Assert.Contains("\"unlocked_decks\":\"alphaguard\"", TestGame.Get("users/" + name));
        StarterDeckShownAtOnce(game, "alphaguard");
        Assert.Equal("250", GameObject.Find("Energy").GetComponent<Text>().text);

        game.Run("click BuyRazorcorpDeckEnergyButton");
        // Nothing appears when the second purchase is refused, so the test just runs frames for
        // 1.5 seconds and then checks that the server is unchanged; the trailing comma stops a
        // longer number such as 2500 from matching.
        game.Frames(1.5);
        Assert.Contains("\"common_currency\":250,", TestGame.Get("users/" + name));
        Assert.Contains("\"unlocked_decks\":\"alphaguard\"", TestGame.Get("users/" + name));
    }

    [Fact]
    public void RealMoneyStarterDeckUnlocksOnlyWhenTheStorePays()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("iap");
        game.LogIn(name);
        game.Run("click OpenShopButton");
        game.Run("click BuyShadowcellDeckButton");
        game.Until(() => Active("FactionConfirmButton"));
        game.Run("click FactionConfirmButton");
        // By default the test store does not pay, so confirming the real-money purchase ends with
        // this message.
        game.Until(() => game.Screen().Contains("The store did not complete the payment."));
        game.Frames(1);
        // The buying flag must be cleared after a failed payment, and neither the local profile
        // nor the server may have gained a deck.
        Assert.False(IAPManager.instance.isBuying);
        Assert.Empty(PlayerData.instance.localPlayer.unlocked_decks);
        Assert.Contains("\"unlocked_decks\":\"\"", TestGame.Get("users/" + name));

        // The finally block restores the unpaid answer so later tests in the same process see the
        // default.
        Store.AnswerPaid(true);
        try
        {
            // Calls the purchase method directly with the shop entry's component instead of going
            // through the faction confirmation.
            IAPManager.instance.BuyDawnStarterDeck(GameObject.Find("DawnlightStarterDeck").GetComponent<ShopStartingDeck>());
            StarterDeckShownAtOnce(game, "dawnlight");
        }
        finally { Store.AnswerPaid(false); }
    }

    // Without a new log-in: the starter deck in the deck list, its cards owned, the shop's offer of it gone.
    static void StarterDeckShownAtOnce(TestGame game, string faction)
    {
        // Title-cases the faction, e.g. "dawnlight" becomes "Dawnlight", giving the deck name
        // "Dawnlight Starter" and the shop object "DawnlightStarterDeck".
        string title = char.ToUpper(faction[0]) + faction.Substring(1);
        game.Until(() => PlayerData.instance.MowDecks.Any(d => d.deckName == title + " Starter"));
        // Every card of the new starter deck must already be owned, without a new log-in.
        game.Until(() => PlayerData.instance.MowDecks.First(d => d.deckName == title + " Starter").factionCardsID.All(PlayerData.instance.unlockedCards.Contains));
        Assert.Contains(faction, PlayerData.instance.localPlayer.unlocked_decks);
        // Closing and reopening the shop rebuilds its offers, and the bought deck's entry must
        // then be hidden.
        game.Run("click CloseShopButton");
        game.Run("click OpenShopButton");
        Assert.False(Active(title + "StarterDeck"));
    }

    [Fact]
    public void AchievementsReachedAreRewardedAndListedAfterANewLogIn()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("ach");
        game.LogIn(name);
        PlayerData.instance.selectDeck(0);
        // Joining a casual room with the first deck is the search that earns "First Search" and
        // its 25 energy.
        NetworkManager.instance.JoinRoom(PlayerData.instance.localPlayer.cards, "casual");
        game.Until(() => GameObject.Find("AchievementName").GetComponent<Text>().text == "First Search");
        game.Until(() => GameObject.Find("Energy").GetComponent<Text>().text == "775"); // 750 + 25, shown without a new log-in
        NetworkManager.instance.CancelMatchMaking();
        // The match's end (GameManager) on a win by one point.
        PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Win by 1 point", 1);
        Assert.Equal("Photo Finish", GameObject.Find("AchievementName").GetComponent<Text>().text);
        Assert.Contains("Reward: 250 XP", GameObject.Find("AchievementDescription").GetComponent<Text>().text);
        // Reaching 300 experience is also expected to raise the account to level 2.
        game.Until(() => PlayerData.instance.localPlayer.experience == 300); // 50 + 250
        Assert.Equal(2, PlayerData.instance.localPlayer.level);
        // 750 starting energy, plus 25 from First Search, plus 100 more credited by the time
        // experience reaches 300.
        Assert.Equal(750 + 25 + 100, PlayerData.instance.localPlayer.common_currency);
        string progress = TestGame.Get("achievements_progress/" + name);
        // The server records a progress counter of 1 for both achievement codes; the strings are
        // quoted exactly as the server writes them.
        Assert.Contains("\"achievement_code\":\"ACH01\",\"progress_counter\":\"1\"", progress);
        Assert.Contains("\"achievement_code\":\"ACH07\",\"progress_counter\":\"1\"", progress);

        game.Run("click LogOutButton");
        game.Until(() => game.Scene == "Login");
        // A fresh log-in reloads everything from the server, so the level and achievement families
        // shown below prove they were stored.
        game.LogIn(name);
        Assert.Equal("LVL 2", GameObject.Find("PlayerLevel").GetComponent<Text>().text);
        game.Run("click AchievementsButton");
        game.Frames(0.5);
        string screen = game.Screen();
        Assert.Contains("Name: Seeker", screen);      // Explorer: the first is done, the second next
        Assert.Contains("FamilyProgress: 1/2", screen);
        Assert.Contains("Name: So Close", screen);    // Close Calls: "Photo Finish" done
        Assert.Contains("FamilyProgress: 1/3", screen);
    }

    [Fact]
    public void AfterAMatchTheLevelBarFollowsTheLevelingSystem()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("level");
        game.LogIn(name);
        PlayerData.instance.selectDeck(0);
        NetworkManager.instance.RequestAIMatch();
        game.Until(() => game.Scene == "Game");
        NetworkManager.instance.EndGame("normalWin"); // as UIManager.EndGame does for the host
        // The win is worth 100 experience, leaving a level-1 account short of level 2.
        game.Until(() => PlayerData.instance.localPlayer.experience == 100);
        SceneManager.LoadScene("MainMenu");  // the end screen's menu button
        game.Until(() => game.Scene == "MainMenu");
        game.Frames(0.3);
        // The bar's maximum comes from the leveling system itself, so the test follows its table
        // instead of a fixed number.
        int next = PlayerData.instance.levelSystem.GetExperienceToNextLevel(1);
        Assert.Equal("100 <color=#8E8E8EFF>/ " + next + "</color>", GameObject.Find("Experience").GetComponent<Text>().text);
        // Fill is the fraction of the level reached, compared to three decimals; e.g. if next were
        // 400, it would be 0.25.
        Assert.Equal(100f / next, GameObject.Find("ExperienceBar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("Rookie Recruit", GameObject.Find("PlayerTitle").GetComponent<Text>().text);
    }

    [Fact]
    public void SettingsMuteSurvivesARestartAndTheLinksWork()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("set");
        game.Run("click MuteMusicButton");
        game.Run("click MuteSfxButton");
        // Simulates a restart: the host is reset but keeps the same persistent data directory, so
        // the mute settings saved there are read again.
        string data = Host.persistentDataPath;
        Host.Reset();
        Host.persistentDataPath = data;
        // After a reset, scenes and prefabs must be registered again before any scene can load.
        Scenes.Register();
        Prefabs.Register();
        Host.LoadScene("Login");
        // Both mute buttons flip their labels once muted, and the labels survive the restart.
        Assert.Equal("Unmute Music", GameObject.Find("MuteMusicButton").GetComponentInChildren<Text>().text);
        Assert.Equal("Unmute SFX", GameObject.Find("MuteSfxButton").GetComponentInChildren<Text>().text);
        game.LogIn(name);
        Assert.True(GameObject.Find("MusicSource").GetComponent<AudioSource>().mute);
        Assert.True(GameObject.Find("SoundManager").GetComponent<AudioSource>().mute);

        // The link is only printed to the console, so the output is captured while the alert is
        // confirmed.
        string output = TestGame.Output(() =>
        {
            game.Run("click OpenWebsiteButton");
            game.Until(() => Active("AlertConfirmButton"));
            game.Run("click AlertConfirmButton");
        });
        Assert.Contains("OpenURL: https://www.masterofwills.com", output);

        game.Run("type BetaEmailField tester@mow.test");
        game.Frames(0.2);
        // Joining the beta is tested with separate mouse down and up commands rather than a click.
        game.Run("mouse JoinBetaButton down");
        game.Run("mouse JoinBetaButton up");
        Assert.True(Active("BetaThanks"));
        // The address is stored in a mails file under the persistent data directory; the test
        // expects it to hold only this one entry.
        string file = Path.Combine(data, "Master of Wills", "mails") + "\\mails.txt";
        Assert.Equal("tester@mow.test", File.ReadAllText(file).Trim());
    }
}
