/*
 * Plays matches between two accounts on the shared server: this process drives one through
 * TestGame, and Peer launches a second Player process, feeds it commands on standard input and
 * reads its state back from `screen` output. A TestGame must be built before any Peer, because
 * Peer passes TestGame.Url to the child process. Pair makes this player search first, so it waits,
 * becomes host and meets the peer in the Game scene. While a Peer waits for output it keeps
 * calling Program.Frame, so the local game goes on. The tests cover casual and ranked pairing,
 * surrender, and friend challenges that are accepted, declined, cancelled or sent to a player who
 * is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Matches between two players on one server: this process plays one (TestGame), the other is a second Player process
// fed the Player's commands on its standard input and read through its `screen`.
public class VersusTests
{
    /// <summary>
    /// Wraps the second Player process; disposing it sends quit and kills the process if it has not
    /// exited within five seconds.
    /// </summary>
    sealed class Peer : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();
        /// <summary>
        /// Counts marks so that each Screen call waits for a line no earlier call could have
        /// produced.
        /// </summary>
        int marks;
        public readonly string Name;

        public Peer(string name)
        {
            Name = name;
            string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../Player/bin/Debug/net10.0/Player.dll"));
            var start = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + TestGame.Url)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(dll),
            };
            // Each peer gets its own data directory through MOW_DATA, so its settings never mix
            // with this process's.
            start.Environment["MOW_DATA"] = Path.Combine(Path.GetTempPath(), "mow-peer-" + Guid.NewGuid().ToString("N"));
            process = Process.Start(start);
            // Output lines arrive on a reader thread, so every access to the list takes a lock.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            Run("type Username " + name, "type Password pass" + name, "click LoginButton");
            // The peer has logged in once its screen lists the casual play button; this gets 30
            // seconds.
            Until(s => s.Contains("PlayCasualButton"), 30);
        }

        public void Run(params string[] commands)
        {
            foreach (string c in commands) process.StandardInput.WriteLine(c);
            process.StandardInput.Flush();
        }

        // Its `screen`, read up to a mark line after it (an unknown command the Player echoes back).
        public string Screen()
        {
            // E.g. the third call sends "screen" then "mark3" and waits for "unknown command:
            // mark3".
            string mark = "mark" + ++marks;
            Run("screen", mark);
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 20)
            {
                lock (lines)
                {
                    int end = lines.IndexOf("unknown command: " + mark);
                    if (end >= 0)
                    {
                        // Walks back from the mark to the last line starting with "scene ", so
                        // only the newest screen is returned, without the mark line.
                        int begin = lines.FindLastIndex(end, l => l.StartsWith("scene "));
                        return string.Join("\n", lines.GetRange(begin, end - begin));
                    }
                }
                Program.Frame(); // the game of this process goes on meanwhile
            }
            throw new TimeoutException("no screen from " + Name);
        }

        public string Until(Func<string, bool> condition, double seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            string screen;
            // Each check asks for a new screen; the timeout is tested only after the condition
            // fails, and the last screen goes into the exception.
            while (!condition(screen = Screen()))
                if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException(Name + ": condition not met; " + screen);
            return screen;
        }

        // The community cards on its screen: id -> (row, starting position).
        public static Dictionary<string, (int row, string position)> Cards(string screen)
        {
            var cards = new Dictionary<string, (int, string)>();
            // Matches a two-space-indented card id, its value line and its place line; e.g. "
            // C12", "    Value: -3", "    Place: row 3, centre (recruits" gives C12 → (3,
            // "recruits").
            foreach (Match m in Regex.Matches(screen, @"^  (C\d+)\n    Value: -?\d+\n    Place: row (\d), [^(\n]*\((\w+)", RegexOptions.Multiline))
                cards[m.Groups[1].Value] = (int.Parse(m.Groups[2].Value), m.Groups[3].Value);
            return cards;
        }

        public void Dispose()
        {
            // Errors are ignored because the process may already have exited.
            try { Run("quit"); if (!process.WaitForExit(5000)) process.Kill(true); } catch (Exception) { }
        }
    }

    static void Befriend(string a, string b)
    {
        // Creates the friendship directly on the server by sending an invitation and accepting it.
        TestGame.Post("addfriend", "username_a=" + a + "&username_b=" + b);
        TestGame.Post("respond_invitation", "username_a=" + a + "&username_b=" + b + "&accepted=true");
    }

    // This player searches first (so it waits and hosts), the peer second; both reach the match scene.
    static void Pair(TestGame game, Peer peer, string button)
    {
        // This player starts searching half a second before the peer, so it is the one waiting and
        // becomes host.
        game.Run("click " + button);
        game.Run("click DeckSelectButton0");
        game.Frames(0.5);
        peer.Run("click " + button, "click DeckSelectButton0");
        game.Until(() => game.Scene == "Game" && GameManager.instance != null, 20);
        // The peer is in the match when its Game screen names this player as Player2.
        peer.Until(s => s.StartsWith("scene Game") && s.Contains("Player2NameTXT: " + PlayerData.instance.localPlayer.playerName));
    }

    // The row a card goes to from the centre, by its starting position (allies 0, loyalists 1, recruits 2).
    static int RowOf(string position) => position == "recruits" ? 2 : position == "loyalists" ? 1 : 0;

    static void Drag(Action<string> run, string id, int row)
    {
        run("mouse " + id + " down");
        // Horizontal offset by row: row 0 moves -75, row 1 -50 and row 2 -25, with no vertical
        // move.
        run("mouse " + id + " drag " + (-75 + 25 * row) + " 0");
        run("mouse " + id + " up");
    }

    static bool EndScreen(string name) => GameObject.Find(name + "EndGameScreen(Clone)") != null;

    [Fact]
    public void CasualSearchCanBeCanceledThenPairsTwoPlayersWhoSeeTheSameBoardAndEachOthersMoves()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("va"), other = TestGame.NewAccount("vb");
        using var peer = new Peer(other);
        game.LogIn(me);

        game.Run("click PlayCasualButton");
        game.Run("click DeckSelectButton0");
        Assert.Contains("Searching for an opponent", game.Screen());
        game.Run("click CancelMatchMakingButton");
        game.Until(() => GameObject.Find("MatchmakingPanel") == null);
        Pair(game, peer, "PlayCasualButton");
        Assert.True(PlayerData.instance.isHost);
        Assert.Equal(other, PlayerData.instance.oponentPlayer.playerName);

        // The same centre cards on both screens.
        game.Until(() => CardManager.instance.cardsOnBoard[3].Count >= 3, 30);
        // Row 3 holds the centre cards in both players' views; their IDs are sorted so the two
        // lists can be compared.
        var centre = CardManager.instance.cardsOnBoard[3].Select(c => c.GetComponent<Card>().cardID).OrderBy(x => x).ToList();
        peer.Until(s => Peer.Cards(s).Where(c => c.Value.row == 3).Select(c => c.Key).OrderBy(x => x).SequenceEqual(centre), 30);

        // This player starts: its pick shows on the peer's screen in the mirrored row, then the peer's pick here.
        game.Until(() => GameObject.Find("PickSelfButton") != null || GameObject.Find("YourTurnImg")?.GetComponentInChildren<UnityEngine.UI.Text>().text == "Opponent picks turn order", 30);
        // Whoever is offered the turn-order choice makes this player go first: it picks itself
        // here, or the peer picks its opponent.
        if (GameObject.Find("PickSelfButton") != null) game.Run("click PickSelfButton");
        else peer.Until(s => { if (s.Contains("PickOpponentButton")) peer.Run("click PickOpponentButton"); return s.Contains("Opponent Turn"); });
        // The first pick is possible once round 1 has a community-card drag in progress.
        game.Until(() => GameManager.instance.round == 1 && GameManager.instance.GetCurrentAction() is CommDrag a && a.inProcess, 30);
        CommunityCard mine = CardManager.instance.cardsOnBoard[3][0].GetComponent<CommunityCard>();
        int myRow = RowOf(mine.properties.startingPosition.ToString());
        Drag(game.Run, mine.cardID, myRow);
        // The peer sees boards mirrored, so a card in row r here appears in row 6 - r there; e.g.
        // row 0 here is row 6 for the peer.
        peer.Until(s => Peer.Cards(s).TryGetValue(mine.cardID, out var c) && c.row == 6 - myRow, 30);

        // Keeps giving up this player's remaining choices until the turn passes to the peer.
        game.Until(() => { EndChoices(); return GameManager.instance.turn == 2; }, 60);
        var theirs = Peer.Cards(peer.Until(s => s.Contains("YourTurnText: Pick a community Card"), 30)).First(c => c.Value.row == 3);
        Drag(c => peer.Run(c), theirs.Key, RowOf(theirs.Value.position));
        // The peer's pick must show here in the mirrored row.
        game.Until(() => CardManager.instance.cardsOnBoard[6 - RowOf(theirs.Value.position)].Any(c => c.GetComponent<Card>().cardID == theirs.Key), 30);
        // The peer's own score must equal what this side computes as Player 2's score.
        Assert.Equal(CardManager.instance.Player2Score().ToString(), Regex.Match(peer.Screen(), @"AlphaScore: (-?\d+)").Groups[1].Value);
    }

    // This player lets its remaining choices of the turn go (consequence moves, faction play), as MatchTests does.
    static void EndChoices()
    {
        MoWAction head = GameManager.instance.GetCurrentAction();
        // Acts only on this player's turn, with an action in progress and the timer not yet run
        // out.
        if (GameManager.instance.turn != 1 || head == null || !head.inProcess || GameManager.instance.timeCounter < 0) return;
        if (head.GetType() == typeof(CommDragConsequence) || head.GetType() == typeof(FactPlayAction))
        {
            GameManager.instance.EndCurrentAction();
            FactionManager.instance.counter = -1;
        }
    }

    [Fact]
    public void SurrenderMidMatchGivesBothPlayersTheSurrenderResult()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("va"), other = TestGame.NewAccount("vb");
        using var peer = new Peer(other);
        game.LogIn(me);
        Pair(game, peer, "PlayCasualButton");
        // Surrender is possible once the settings' surrender button is active.
        game.Until(() => SettingsManager.instance.surrenderButton.activeSelf, 20);

        peer.Run("click SettingsButton", "click SurrenderButton");
        game.Until(() => EndScreen("Victory"), 30);
        Assert.Equal(GameManager.GameResults.SurrenderVictory, GameManager.instance.gameResult);
        Assert.Contains("I Give Up!", game.Screen());
        string theirs = peer.Until(s => s.Contains("DefeatEndGameScreen(Clone)"));
        // The surrendering player gains 25 experience and the winner 100.
        Assert.Contains("MatchExperienceGained: +25", theirs);
        Assert.Equal(100, PlayerData.instance.currentMatch.experienceGained);
    }

    [Fact]
    public void RankedMatchChangesBothPlayersMmr()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("va"), other = TestGame.NewAccount("vb");
        using var peer = new Peer(other);
        game.LogIn(me);
        // The rating is read before the match so the changes can be checked against it.
        int mmr = PlayerData.instance.localPlayer.mmr;
        Pair(game, peer, "PlayRankedButton");
        game.Until(() => SettingsManager.instance.surrenderButton.activeSelf, 20);

        game.Run("click SettingsButton");
        game.Run("click SurrenderButton");
        game.Until(() => EndScreen("Defeat"), 30);
        peer.Until(s => s.Contains("VictoryEndGameScreen(Clone)"));
        // Losing by surrender costs this player 15, while the winner gains 25, both checked on the
        // server profiles.
        Assert.Equal(-15, PlayerData.instance.currentMatch.mmrGained);
        Assert.Contains("\"mmr\":" + (mmr - 15), TestGame.Get("profile/" + me));
        Assert.Contains("\"mmr\":" + (mmr + 25), TestGame.Get("profile/" + other));
    }

    [Fact]
    public void AcceptedFriendChallengeStartsTheMatchOnceBothChoseTheirDecks()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("va"), other = TestGame.NewAccount("vb");
        Befriend(me, other);
        using var peer = new Peer(other);
        game.LogIn(me);
        Challenge(game);
        peer.Until(s => s.Contains("FriendChallengeName: " + me));

        peer.Run("click AcceptFriendChallengeButton");
        // After the challenge is accepted, both players get the deck choice, and the match starts
        // only once both have chosen.
        game.Until(() => GameObject.Find("DeckSelectButton0") != null);
        peer.Until(s => s.Contains("DeckSelectButton0"));
        peer.Run("click DeckSelectButton0");
        game.Run("click DeckSelectButton0");
        game.Until(() => game.Scene == "Game" && GameManager.instance != null, 20);
        Assert.True(PlayerData.instance.isHost);
        Assert.Equal(TypeOfMatch.friendMatch, PlayerData.instance.currentMatch.type);
        peer.Until(s => s.StartsWith("scene Game") && s.Contains("Player2NameTXT: " + me));
    }

    static void Challenge(TestGame game)
    {
        game.Run("click FriendPanelIcon");
        // Opens the friend entry's options and sends the challenge invitation.
        game.Run("click FriendPanel(Clone)");
        game.Run("click InviteOptionButton");
    }

    [Fact]
    public void DeclinedCanceledAndOfflineChallengesEndWithAnAlert()
    {
        using var game = new TestGame();
        string me = TestGame.NewAccount("va"), other = TestGame.NewAccount("vb");
        Befriend(me, other);
        // Not a using declaration, because the peer is disposed mid-test to make it go offline.
        var peer = new Peer(other);
        game.LogIn(me);

        Challenge(game);
        game.Until(() => game.Screen().Contains("Waiting for your friend"));
        peer.Until(s => s.Contains("FriendChallengeName: " + me));
        peer.Run("click DeclineFriendChallengeButton");
        game.Until(() => game.Screen().Contains("AlertDescription: Friend challenge was declined."));
        game.Run("click AlertOkButton");

        Challenge(game);
        peer.Until(s => s.Contains("FriendChallengeName: " + me));
        game.Run("click CancelFriendChallengeButton");
        peer.Until(s => s.Contains("AlertDescription: Friend challenge was declined.") && !s.Contains("FriendChallengeName"));
        // The waiting panel is hidden by setting its horizontal scale to zero.
        game.Until(() => GameObject.Find("WaitingChallengeResponse").transform.localScale.x == 0);

        peer.Dispose();
        game.Frames(1); // the server has seen it leave
        Challenge(game);
        // Once the peer is gone, a new challenge is refused with an alert.
        game.Until(() => game.Screen().Contains("AlertDescription: Friend can't receive challenges right now."));
    }
}
