/*
 * Tests play a match against the AI by stepping the game host in 0.05 s frames in a tight loop
 * (Fast) and drive the local side either through Player commands or by changing GameManager and
 * CardManager state directly. StartMatch logs in a fresh account, sets the round count and waits
 * until the Game scene has a GameManager. After that, each test calls Fast with a condition, often
 * calling Play inside it so the local player keeps acting until the state under test is reached.
 * Fast's limits are real seconds, and a timeout reports the round, turn, phase, pending actions
 * and screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A match against the AI from the main menu, run through the Player's commands; frames are stepped faster than real
// time (the server's 120 s turn timer plays no part except where a test fires it).
public class MatchTests
{
    // Logs a new account in, sets the match length and starts a match against the AI with its first deck.
    static TestGame StartMatch(int rounds = 8)
    {
        // The caller owns the returned game and disposes it with using.
        var game = new TestGame();
        game.LogIn(TestGame.NewAccount("match"));
        // Set before the match is started, since it gives the round limit for the match created by
        // the clicks below.
        PlayerData.instance.roundSelected = rounds;
        game.Run("click PlayAIButton");
        game.Run("click DeckSelectButton0");
        // Waits for both the scene switch and the GameManager singleton, because the tests read
        // GameManager.instance right away.
        Fast(() => game.Scene == "Game" && GameManager.instance != null, 20);
        return game;
    }

    // Frames of 0.05 s, without waiting for real time.
    static void Fast(Func<bool> condition, double seconds)
    {
        // The limit is measured in real time, while each step advances the game by 0.05 s, so a
        // few real seconds can cover far more game time.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            // Uses null-conditional reads so the report can be built even before the GameManager
            // or FactionManager exists.
            if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not met: round " + GameManager.instance?.round + " turn " + GameManager.instance?.turn + " phase " + GameManager.instance?.phase + " head " + GameManager.instance?.GetCurrentAction() + " actions " + string.Join(",", GameManager.instance?.pendingActions ?? new System.Collections.Generic.List<MoWAction>()) + " faction " + string.Join(",", FactionManager.instance?.pendingFactionCards ?? new System.Collections.Generic.List<FactionCard>()) + "; " + Commands.Screen());
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
    }

    static MoWAction Head => GameManager.instance.GetCurrentAction();

    // One step of a local player who picks the first centre card into its row and lets every other choice go.
    static void Play(TestGame game)
    {
        if (GameObject.Find("PickSelfButton") != null) game.Run("click PickSelfButton");
        MoWAction head = Head;
        // Acts only on the local turn (turn 1) and only when the current action has started.
        if (GameManager.instance.turn != 1 || head == null || !head.inProcess) return;
        if (GameManager.instance.timeCounter < 0) return; // the choice is made; the action ends on the next tick
        // A centre-card drag started by the GameManager with cards in the centre row (index 3) is
        // played by moving the first centre card.
        if (head.GetType() == typeof(CommDrag) && head.origin == ActionOrigins.gameManager && CardManager.instance.cardsOnBoard[3].Count > 0)
        {
            CommunityCard card = CardManager.instance.cardsOnBoard[3][0].GetComponent<CommunityCard>();
            // The target row follows the card's starting position: recruits go to row 2, loyalists
            // to row 1, and any other card to row 0.
            int row = card.properties.startingPosition == StartingPosition.recruits ? 2 : card.properties.startingPosition == StartingPosition.loyalists ? 1 : 0;
            game.Run("mouse " + card.cardID + " down");
            // Drags to the x position of the chosen row, with y 0, between the mouse down and up
            // on that card.
            game.Run("mouse " + card.cardID + " drag " + (CardManager.instance.xPositions[row] / 0.8f) + " 0");
            game.Run("mouse " + card.cardID + " up");
        }
        else if (head.GetType() == typeof(CommDrag) || head.GetType() == typeof(CommDragConsequence) || head.GetType() == typeof(FactPlayAction))
        {
            // Any other choice action is ended without making a choice, and the faction counter is
            // set to -1 so no faction card is chosen.
            GameManager.instance.EndCurrentAction();
            FactionManager.instance.counter = -1;
        }
    }

    /// <summary>
    /// Looks for the end screen by its object name: Victory, Defeat or Draw followed by
    /// "EndGameScreen(Clone)".
    /// </summary>
    static bool EndScreenShown(string name) => GameObject.Find(name + "EndGameScreen(Clone)") != null;

    [Fact]
    public void WholeMatchAgainstTheAIEndsWithTheResultAndItsGains()
    {
        using var game = StartMatch(4);
        string name = PlayerData.instance.localPlayer.playerName;
        string before = TestGame.Get("profile/" + name);
        // Play runs on every frame until one of the three end screens appears, within 120 real
        // seconds.
        Fast(() => { Play(game); return EndScreenShown("Victory") || EndScreenShown("Defeat") || EndScreenShown("Draw"); }, 120);

        int p1 = CardManager.instance.Player1Score(), p2 = CardManager.instance.Player2Score();
        // The expected screen follows from the final scores: for example, 12 against 9 gives
        // Victory, and equal scores give Draw.
        string expected = p1 > p2 ? "Victory" : p1 < p2 ? "Defeat" : "Draw";
        Assert.True(EndScreenShown(expected), Commands.Screen());
        // With 4 rounds, the counter has moved one past the limit when the match ends, so it reads
        // 5.
        Assert.Equal(5, GameManager.instance.round);
        Assert.Contains(expected, game.Screen());
        Assert.NotEqual(0, PlayerData.instance.currentMatch.experienceGained);
        // A finished match must change the stored profile, compared with the snapshot taken before
        // play.
        Assert.NotEqual(before, TestGame.Get("profile/" + name));
    }

    [Fact]
    public void TurnTimeRunningOutEndsTheLocalTurn()
    {
        using var game = StartMatch();
        // Waits until the local player is asked to drag a centre card, clicking any PickSelfButton
        // on the way.
        Fast(() => { if (GameObject.Find("PickSelfButton") != null) game.Run("click PickSelfButton"); return GameManager.instance.round >= 1 && GameManager.instance.turn == 1 && Head is CommDrag && Head.inProcess; }, 120);
        int round = GameManager.instance.round;
        int centre = CardManager.instance.cardsOnBoard[3].Count;

        // Calls the timeout directly instead of waiting the 120 s.
        TimerManager.instance.TimeOut(); // what the server's "timeOut" does (NetworkManager.OnTimeOut)
        Fast(() => GameManager.instance.turn == 2 || GameManager.instance.round > round, 60);

        // Rows 0 to 2 are the local rows; a timed-out turn must leave them empty, and no centre
        // card may be taken.
        Assert.Equal(0, CardManager.instance.cardsOnBoard[0].Count + CardManager.instance.cardsOnBoard[1].Count + CardManager.instance.cardsOnBoard[2].Count);
        Assert.True(CardManager.instance.cardsOnBoard[3].Count >= centre);
    }

    [Fact]
    public void SurrenderEndsTheMatchInDefeat()
    {
        using var game = StartMatch();
        // Waits until the surrender button is active before opening the settings menu.
        Fast(() => SettingsManager.instance.surrenderButton.activeSelf, 10);
        game.Run("click SettingsButton");
        game.Run("click SurrenderButton");
        Fast(() => EndScreenShown("Defeat"), 30);
        Assert.Equal(GameManager.GameResults.SurrenderDefeat, GameManager.instance.gameResult);
    }

    [Fact]
    public void TheHigherLeaderDrawPicksTheTurnOrder()
    {
        using var game = StartMatch();
        Fast(() => GameManager.instance.phase >= 2 || GameManager.instance.round > 0, 60);
        CommunityCard mine = CardManager.instance.commForLeader1, theirs = CardManager.instance.commForLeader2;
        // Requires the two leader cards to differ, since a tie leads to a redraw.
        Assert.NotEqual(mine.properties.value, theirs.properties.value);
        bool iLead = mine.properties.value > theirs.properties.value;
        Fast(() => GameManager.instance.pendingActions.Any(a => a is TurnOrderPickAction) || GameManager.instance.round > 0, 30);
        // If the local player leads, a turn-order pick is waiting while the round is still 0.
        // Otherwise the AI picks and the round starts.
        Assert.Equal(iLead, GameManager.instance.round == 0);
        // The leaders' cards die (a tie killed two more before the redraw).
        Assert.Contains(mine.gameObject, CardManager.instance.afterlifeCards);
        Assert.Contains(theirs.gameObject, CardManager.instance.afterlifeCards);
    }

    [Fact]
    public void TheLeaderPicksTheTurnOrderWithTheKeyA()
    {
        using var game = StartMatch();
        // Catches the match after the deck is filled but before the leader cards are drawn, which
        // the Null check below confirms.
        Fast(() => GameManager.instance.phase >= 1 && CardManager.instance.deckCards.Count > 10, 30);
        Assert.Null(CardManager.instance.commForLeader1);
        // Sorts the deck by value, highest first, before the leader draw; the local player is then
        // expected to get the turn-order picker.
        CardManager.instance.deckCards.Sort((a, b) => b.GetComponent<CommunityCard>().properties.value - a.GetComponent<CommunityCard>().properties.value);
        Fast(() => TurnOrderPicker.instance != null && TurnOrderPicker.instance.isOpen, 60);
        game.Run("key A");
        Fast(() => GameManager.instance.round > 0, 30);
        // After pressing A, the local player takes turn 1.
        Assert.Equal(1, GameManager.instance.turn);
    }

    [Fact]
    public void ScoresAreTheOwnRowsAgainstTheOpponentRows()
    {
        using var game = StartMatch();
        Fast(() => CardManager.instance.deckCards.Count > 10 && GameManager.instance.phase >= 1, 30);
        var cards = CardManager.instance.deckCards.Take(7).ToList();
        // Puts card i into row i for rows 0 to 6. Rows 0 to 2 score for player 1, rows 4 to 6
        // score for player 2, and centre row 3 counts for neither. For example, values 3, 5 and 2
        // in rows 0 to 2 give a player-1 score of 10.
        for (int row = 0; row < 7; row++) CardManager.instance.MoveCard(cards[row], row);
        int Value(int i) => cards[i].GetComponent<CommunityCard>().properties.value;

        Assert.Equal(Value(0) + Value(1) + Value(2), CardManager.instance.Player1Score());
        Assert.Equal(Value(4) + Value(5) + Value(6), CardManager.instance.Player2Score());
        // The AlphaScore label shows the player-1 score.
        Assert.Equal(CardManager.instance.Player1Score().ToString(), GameObject.Find("AlphaScore").GetComponent<Text>().text);
    }

    [Fact]
    public void TurnsPassToTheAIAndBackIntoTheNextRound()
    {
        using var game = StartMatch();
        Fast(() => { Play(game); return GameManager.instance.round >= 1 && GameManager.instance.turn == 1; }, 120);
        int round = GameManager.instance.round;
        // The turn passes to the AI within the same round.
        Fast(() => { Play(game); return GameManager.instance.turn == 2; }, 60);
        Assert.Equal(round, GameManager.instance.round);
        Fast(() => { Play(game); return GameManager.instance.turn == 1; }, 60);
        // When play comes back to turn 1, the round has gone up by one.
        Assert.Equal(round + 1, GameManager.instance.round);
    }

    [Fact]
    public void AfterTheLastRoundTheHigherScoreWins()
    {
        using var game = StartMatch(4);
        Fast(() => { Play(game); return GameManager.instance.round >= 1; }, 120);
        // Two positive-valued deck cards go into row 0, adding to the local score.
        var cards = CardManager.instance.deckCards.Where(c => c.GetComponent<CommunityCard>().properties.value > 0).Take(2).ToList();
        CardManager.instance.MoveCard(cards[0], 0);
        CardManager.instance.MoveCard(cards[1], 0);
        // Setting the round one past the limit makes the game run its end-of-match check on the
        // following frames.
        GameManager.instance.round = GameManager.instance.roundLimit + 1;
        Fast(() => EndScreenShown("Victory") || EndScreenShown("Defeat") || EndScreenShown("Draw"), 30);
        bool won = CardManager.instance.Player1Score() > CardManager.instance.Player2Score();
        Assert.Equal(won ? GameManager.GameResults.Victory : GameManager.GameResults.Defeat, GameManager.instance.gameResult);
    }
}
