/*
 * Plays a full match against the AI through text commands to get chosen faction cards into the
 * local hand, plays them with simulated mouse drags, and then checks the board rows, the
 * afterlife, the round effects and the discard pile. PlayableInHand sets the local deck and steps
 * frames until the faction play is the head action and the first card is in hand. Put seeds rows
 * from the back of the community deck, so the cards at its front stay in place. CardHead and
 * Offered read the head action of the first pending faction card. Each command takes effect only
 * over later frames, so every step waits with Fast before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Faction cards played by hand in a match against the AI, through the Player's commands: the card is the first of the
// deck, drawn by the first community card the player moves (one that lets a faction card be played).
public class EffectsTests
{
    // A match with the given cards as the local deck (in draw order), run until the first card is in hand and may be
    // played (the head action is the faction play).
    static TestGame PlayableInHand(params string[] cards)
    {
        var game = new TestGame();
        game.LogIn(TestGame.NewAccount("effects"));
        game.Run("click PlayAIButton");
        game.Run("click DeckSelectButton0");
        // The card list is replaced after the deck is chosen but before any frame of the match
        // runs, so the first faction card drawn is the first id given.
        PlayerData.instance.localPlayer.cards = cards;
        // The deck's faction comes from the first card's id: its first two characters are parsed
        // as a number and reduced by one. For example, "02-1-017" gives 2 - 1 = 1.
        PlayerData.instance.selectedDeck.factions = (Factions)(int.Parse(cards[0].Substring(0, 2)) - 1);
        // The lambda runs once per frame. It moves a community card when the local move is open,
        // and it ends the manager's follow-up drag, so the match reaches the faction play without
        // the timer running out.
        Fast(() =>
        {
            if (GameObject.Find("PickSelfButton") != null) game.Run("click PickSelfButton");
            MoWAction head = GameManager.instance?.GetCurrentAction();
            // A card is moved only during the local turn (turn 1), from round 1 on, while the
            // CommDrag is in process, time is left and row 3 holds a card. If row 3 is empty, the
            // frame just passes.
            if (GameManager.instance != null && GameManager.instance.round >= 1 && GameManager.instance.turn == 1 && head is CommDrag && head.inProcess && GameManager.instance.timeCounter > 0
                && CardManager.instance.cardsOnBoard[3].Count > 0)
            {
                CommunityCard card = CardManager.instance.cardsOnBoard[3][0].GetComponent<CommunityCard>();
                // Setting factionDraws to 1 makes this move one that lets a faction card be
                // played. Without it, the wait below would not be met.
                card.properties.factionDraws = 1;
                // The target row comes from the card's starting position: recruits go to row 2,
                // loyalists to row 1 and any other card to row 0.
                Drag(game, card, card.properties.startingPosition == StartingPosition.recruits ? 2 : card.properties.startingPosition == StartingPosition.loyalists ? 1 : 0);
            }
            else if (head is CommDragConsequence && head.origin == ActionOrigins.gameManager && GameManager.instance.timeCounter > 0)
            {
                // Only a drag consequence raised by the game manager is ended here, so the turn
                // goes on to the faction play.
                GameManager.instance.EndCurrentAction();
            }
            // The wait ends when the head is an in-process FactPlayAction and P1Hand holds a card
            // whose id matches the first one given. Matching by id means either copy satisfies it.
            return head is FactPlayAction && head.inProcess && FactionManager.instance.P1Hand.Any(c => c.cardID == cards[0]);
        }, 120);
        return game;
    }

    /// <summary>
    /// Only the horizontal offset picks the row. The drag's x is that row's xPositions entry
    /// divided by 0.8, and y stays 0.
    /// </summary>
    static void Drag(TestGame game, CommunityCard card, int row)
    {
        game.Run("mouse " + card.cardID + " down");
        game.Run("mouse " + card.cardID + " drag " + (CardManager.instance.xPositions[row] / 0.8f) + " 0");
        game.Run("mouse " + card.cardID + " up");
    }

    // Plays the card in hand as a person does: drags it up onto the board and lets it go.
    static void Play(TestGame game, string id, float x = 0)
    {
        game.Run("mouse " + id + " down");
        // The card first rises to y 20, then comes back down to y 0 at the same x. Tests that aim
        // at a row pass an x derived from xDivisions; the others drop at x 0.
        game.Run("mouse " + id + " drag " + x + " 20");
        game.Run("mouse " + id + " drag " + x + " 0");
        game.Run("mouse " + id + " up");
    }

    // Frames of 0.05 s, without waiting for real time.
    static void Fast(Func<bool> condition, double seconds)
    {
        // The limit is measured in wall-clock time, not in simulated time. Each loop steps the
        // host by 0.05 s and sleeps 1 ms.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // The condition is checked before the first step, so an already true condition runs no
        // frames.
        while (!condition())
        {
            // The message uses null-conditional reads, so it can still be built when a manager
            // instance is missing. It reports round, turn, head action, pending faction cards and
            // the screen.
            if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not met: round " + GameManager.instance?.round + " turn " + GameManager.instance?.turn + " head " + GameManager.instance?.GetCurrentAction() + " faction " + string.Join(",", FactionManager.instance?.pendingFactionCards ?? new List<FactionCard>()) + "; " + Commands.Screen());
            Host.Step(0.05f);
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Returns null when the queue or its first card's action list is empty. The "is" checks in
    /// tests then fail quietly instead of throwing.
    /// </summary>
    static MoWAction CardHead => FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].actions.Count > 0 ? FactionManager.instance.pendingFactionCards[0].actions[0] : null;

    // Picks a card offered by a faction card's choice: a click shows it, its button (under it) takes it.
    static void PickCard(TestGame game, CommunityCard card)
    {
        // A mouse up on the card alone counts as the click that shows its button.
        game.Run("mouse " + card.cardID + " up");
        // GameObject.Find returns some object named CardButton. The wait holds until that object
        // is the child of this card, so the clicks below reach the right button.
        Fast(() => GameObject.Find("CardButton") == card.transform.Find("CardButton").gameObject, 5);
        game.Run("mouse CardButton down");
        game.Run("mouse CardButton up");
    }

    /// <summary>
    /// The cast throws if the head is not a CommSelectAction, which is why every caller first waits
    /// for CardHead to be one.
    /// </summary>
    static List<CommunityCard> Offered => ((CommSelectAction)CardHead).possiblePicks;

    // Draws the deck's last card into a row (the first ones are peeked by the cards' effects).
    static CommunityCard Put(int row)
    {
        // The card is drawn by the id of the deck's last entry, so the entries at the front stay
        // where the cards' effects peek.
        CommunityCard card = CardManager.instance.DrawCommunity(false, row, CardManager.instance.deckCards[^1].GetComponent<CommunityCard>().cardID);
        // The card is turned face up after the draw.
        card.displayFace = DisplayFace.front;
        return card;
    }

    // The same, in the given colour.
    static CommunityCard Put(int row, CardColors color)
    {
        CommunityCard card = Put(row);
        // Both the starting colour and the current colour are set, so checks on either one see the
        // given colour.
        card.properties.startingCardColor = card.properties.cardColor = color;
        return card;
    }

    // Lets the local turn run out (its faction play ended unplayed) until the opponent's turn starts.
    static void PassTurn()
    {
        // Each frame of the local turn ends a pending FactPlayAction, so the turn does not wait on
        // the timer. The wait returns once turn 2 has begun.
        Fast(() => { if (GameManager.instance.turn == 1 && GameManager.instance.GetCurrentAction() is FactPlayAction) GameManager.instance.EndCurrentAction(); return GameManager.instance.turn == 2; }, 60);
    }

    // Waits until the card played has taken its turn in the faction cards' queue and left it.
    static void Finished(string id)
    {
        // Two waits are needed. Checking only that the card is gone would pass at once, before the
        // card had entered the queue.
        Fast(() => FactionManager.instance.pendingFactionCards.Any(c => c.cardID == id), 30);
        Fast(() => !FactionManager.instance.pendingFactionCards.Any(c => c.cardID == id), 60);
    }

    // Protects every card of the rows, as a card's protection does.
    static void Protect(params int[] rows)
    {
        // Rows with no cards are skipped with no effect.
        foreach (int row in rows)
            foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
            {
                CommunityCard card = go.GetComponent<CommunityCard>();
                // Each protection names the player's first faction card as its source.
                card.statusManager.statusList.Add(new ProtectedStatus(FactionManager.instance.p1factioncards[0]));
                // UpdateStatus runs after each add, so the card's protection flags reflect the new
                // status.
                card.statusManager.UpdateStatus();
            }
    }

    [Fact]
    public void KillCardTakesThePickedCardToTheAfterlife()
    {
        using var game = PlayableInHand("01-4-011", "01-4-011");
        Play(game, "01-4-011");
        // The choice is taken only once its select action is the head and in process. Otherwise
        // Offered could throw.
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        CommunityCard victim = Offered[0];
        PickCard(game, victim);
        // The first offered card is the one that must reach the afterlife.
        Fast(() => CardManager.instance.afterlifeCards.Contains(victim.gameObject), 30);
        // Either an empty queue or an EmptyFactionCard at its head counts as the card having
        // finished.
        Fast(() => FactionManager.instance.pendingFactionCards.Count == 0 || FactionManager.instance.pendingFactionCards[0] is EmptyFactionCard, 30);
    }

    // Kill Card's colours come from its catalogue entry: red first, then black.
    [Fact]
    public void KillCardOffersTheCardsOfItsColoursAndKillsThePickedOne()
    {
        using var game = PlayableInHand("02-1-017", "02-1-017");
        // A red card in row 1 must be offered. The blue card in row 4 tests that other colours are
        // left out.
        CommunityCard red = Put(1, CardColors.red);
        Put(4, CardColors.blue);
        Play(game, "02-1-017");
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        Assert.Contains(red, Offered);
        // Every offered card is checked, so one blue card among the picks fails the test. Only the
        // first colour choice is exercised here.
        Assert.All(Offered, c => Assert.Equal(CardColors.red, c.properties.cardColor));
        PickCard(game, red);
        Fast(() => CardManager.instance.afterlifeCards.Contains(red.gameObject), 30);
    }

    // Move Cards' catalogue entry: blue cards, two rows toward the local side.
    [Fact]
    public void MoveCardsMovesACardOfItsColourByItsSize()
    {
        using var game = PlayableInHand("01-4-004", "01-4-004");
        // A blue card in row 4 dragged to row 2 is the move of two rows.
        CommunityCard card = Put(4, CardColors.blue);
        Play(game, "01-4-004");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // Every card the drag allows must be blue.
        Assert.All(((CommDragConsequence)CardHead).possibleDrags, c => Assert.Equal(CardColors.blue, c.properties.cardColor));
        Drag(game, card, 2);
        Fast(() => CardManager.instance.cardsOnBoard[2].Contains(card.gameObject), 30);
        Finished("01-4-004");
    }

    // Move Comm Card: four moves of one row, each of another card, then the turn goes on.
    [Fact]
    public void MoveCommCardMovesFourDifferentCardsAndEnds()
    {
        using var game = PlayableInHand("01-4-005", "01-4-005");
        // Four extra cards are put in row 4, so each of the four moves has a fresh card to take.
        for (int i = 0; i < 4; i++) Put(4);
        Play(game, "01-4-005");
        var moved = new HashSet<CommunityCard>();
        MoWAction move = null;
        for (int i = 0; i < 4; i++)
        {
            // Comparing with the previous head makes each loop wait for a new drag action, not the
            // one just finished.
            Fast(() => CardHead is CommDragConsequence && CardHead.inProcess && CardHead != move, 30);
            move = CardHead;
            // Only cards still in row 4 are taken, so each move uses a card not yet moved. Row 4
            // to row 3 is the one-row move.
            CommunityCard card = ((CommDragConsequence)move).possibleDrags.First(c => CardManager.instance.cardsOnBoard[4].Contains(c.gameObject));
            Drag(game, card, 3);
            Fast(() => CardManager.instance.cardsOnBoard[3].Contains(card.gameObject), 30);
            moved.Add(card);
        }
        Finished("01-4-005");
        // The set holds four entries only if the four moves took four different cards.
        Assert.Equal(4, moved.Count);
        Fast(() => GameManager.instance.turn == 2, 60);
    }

    // Left to the turn timer, Move Comm Card offers its remaining moves no more and the turn goes on.
    [Fact]
    public void MoveCommCardEndsWhenTheTurnTimeRunsOut()
    {
        using var game = PlayableInHand("01-4-005", "01-4-005");
        Play(game, "01-4-005");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // The output is captured while the timer runs out mid-move. Passing it as the assertion's
        // message shows any exception text on failure.
        string output = TestGame.Output(() =>
        {
            // TimeOut is called while the first move is still open.
            TimerManager.instance.TimeOut(); // what the server's "timeOut" does
            Fast(() => GameManager.instance.turn == 2, 60);
        });
        // The assertion fails if the word "Exception" appears anywhere in the captured output.
        Assert.True(!output.Contains("Exception"), output);
    }

    // Left to the turn timer before its move, Double Agent kills nothing and the turn goes on.
    [Fact]
    public void DoubleAgentEndsWhenTheTurnTimeRunsOutBeforeItsMove()
    {
        using var game = PlayableInHand("03-1-003", "03-1-003");
        Play(game, "03-1-003");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // The timer runs out while the move is open, and the test only needs the opponent's turn
        // to begin afterwards.
        TimerManager.instance.TimeOut();
        Fast(() => GameManager.instance.turn == 2, 60);
    }

    // Left to the turn timer before its move, Population Surge moves none of its draws and the turn goes on.
    [Fact]
    public void PopulationSurgeEndsWhenTheTurnTimeRunsOutBeforeItsMove()
    {
        using var game = PlayableInHand("01-4-008", "01-4-008");
        Play(game, "01-4-008");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // Same check as above: the move is left open and the turn must still reach the opponent.
        TimerManager.instance.TimeOut();
        Fast(() => GameManager.instance.turn == 2, 60);
    }

    // Factional Mayhem: four draws to row 3; those that give a faction draw go on to row 1.
    [Fact]
    public void FactionalMayhemDrawsFourAndSendsFactionDrawsToRowOne()
    {
        using var game = PlayableInHand("02-1-006", "02-1-006");
        // The first four deck cards are captured before the play, since the play draws them from
        // the front.
        List<CommunityCard> next = CardManager.instance.deckCards.Take(4).Select(c => c.GetComponent<CommunityCard>()).ToList();
        Play(game, "02-1-006");
        Finished("02-1-006");
        // For example, a drawn card with factionDraws 1 must be in row 1, and one with 0 must be
        // in row 3.
        Assert.All(next, c => Assert.Contains(c.gameObject, CardManager.instance.cardsOnBoard[c.properties.factionDraws > 0 ? 1 : 3]));
        Fast(() => GameManager.instance.turn == 2, 60);
    }

    // The Recruiter's colours come from its catalogue entry: a green card, then a brown one, two rows nearer.
    [Fact]
    public void TheRecruiterMovesACardOfEachColourTwoRowsNearer()
    {
        using var game = PlayableInHand("02-2-010", "02-2-010");
        // The green card in row 4 goes to row 2, and the brown card in row 3 goes to row 1. Each
        // move is two rows.
        CommunityCard green = Put(4, CardColors.green), brown = Put(3, CardColors.brown);
        Play(game, "02-2-010");
        // The wait holds until the green card is allowed, so the drag is sent to the green choice
        // and not to an earlier head.
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess && ((CommDragConsequence)CardHead).possibleDrags.Contains(green), 30);
        Drag(game, green, 2);
        // The brown move is waited for the same way, after the green one has been made.
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess && ((CommDragConsequence)CardHead).possibleDrags.Contains(brown), 30);
        Drag(game, brown, 1);
        Finished("02-2-010");
        Assert.Contains(green.gameObject, CardManager.instance.cardsOnBoard[2]);
        Assert.Contains(brown.gameObject, CardManager.instance.cardsOnBoard[1]);
        Fast(() => GameManager.instance.turn == 2, 60);
    }

    [Fact]
    public void ReviveTakesTheCardPickedInTheAfterlifeViewerToTheBoard()
    {
        using var game = PlayableInHand("04-1-003", "04-1-003");
        Play(game, "04-1-003");
        // The afterlife viewer is open once its first card button exists.
        Fast(() => GameObject.Find("AfterlifeCardButton0") != null, 30);
        // The test takes the first afterlife entry as the card behind the first button. It also
        // expects that card's name on the screen.
        CommunityCard dead = CardManager.instance.afterlifeCards[0].GetComponent<CommunityCard>();
        Assert.Contains(dead.properties.cardName, game.Screen());
        game.Run("click AfterlifeCardButton0");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // After the pick, and before any drag, the revived card sits among the plateau cards.
        Assert.Contains(dead.gameObject, CardManager.instance.plateauCards);
        Drag(game, dead, 1);
        Fast(() => CardManager.instance.cardsOnBoard[1].Contains(dead.gameObject), 30);
    }

    // The Provocateur revives the picked card, then one other card of its colour or value.
    [Fact]
    public void TheProvocateurRevivesThePickedCardAndOneMoreOfItsColour()
    {
        using var game = PlayableInHand("03-2-006", "03-2-006");
        // Three cards are drawn into row 1 and killed, so the afterlife holds at least three to
        // revive from.
        for (int i = 0; i < 3; i++) CardManager.instance.KillCard(Put(1).gameObject);
        // Every afterlife card is made blue, so any second revive matches the first pick's colour.
        foreach (GameObject c in CardManager.instance.afterlifeCards) c.GetComponent<CommunityCard>().properties.startingCardColor = c.GetComponent<CommunityCard>().properties.cardColor = CardColors.blue;
        int dead = CardManager.instance.afterlifeCards.Count;
        Play(game, "03-2-006");
        Fast(() => GameObject.Find("AfterlifeCardButton0") != null, 30);
        game.Run("click AfterlifeCardButton0");
        Finished("03-2-006");
        // The count drops by two: the picked card and one more.
        Assert.Equal(dead - 2, CardManager.instance.afterlifeCards.Count);
    }

    [Fact]
    public void ValueChangeSetsThePickedCardAndASkipLeavesTheSecondChoice()
    {
        using var game = PlayableInHand("04-4-009", "04-4-009");
        Play(game, "04-4-009");
        // The wait also requires the skip button to be open, since the test uses it for the second
        // choice.
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess && GameObject.Find("SkipButton").GetComponent<SkipButton>().state == MenuStates.open, 30);
        CommunityCard card = Offered[0];
        PickCard(game, card);
        // The second choice is recognised by its button text "VALUE = 10".
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess && ((CommSelectAction)CardHead).buttonText == "VALUE = 10", 30);
        // By the time the second choice is offered, the first pick's value already reads 0.
        Assert.Equal(0, card.properties.value);
        game.Run("click SkipButton");
        Fast(() => FactionManager.instance.pendingFactionCards.Count == 0 || FactionManager.instance.pendingFactionCards[0] is EmptyFactionCard, 30);
        // No board card may read 10 unless it started at 10, which shows the skip changed nothing.
        Assert.DoesNotContain(CardManager.instance.cardsOnBoard.SelectMany(r => r), c => c.GetComponent<CommunityCard>().properties.value == 10 && c.GetComponent<CommunityCard>().properties.startingValue != 10);
    }

    [Fact]
    public void RoundEffectAddsAndProtectsUntilItsOwnerStartsTheNextTurn()
    {
        using var game = PlayableInHand("03-2-012", "03-2-012");
        Play(game, "03-2-012");
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        CommunityCard card = Offered[0];
        int before = card.properties.value;
        PickCard(game, card);
        // The card has been applied once it is the single entry of the local round effects.
        Fast(() => RoundEffectManager.instance.roundEffects1.Count == 1, 30);
        // For example, a card worth 4 must now read 22.
        Assert.Equal(before + 18, card.properties.value);
        Assert.True(card.statusManager.allyProtected);

        // The effect must outlast the opponent's turn. It clears only when turn 1 starts again.
        PassTurn();
        Fast(() => GameManager.instance.turn == 1, 60);
        Assert.Empty(RoundEffectManager.instance.roundEffects1);
    }

    // Poison asks for nothing when played: it joins the round effects after it has left the faction cards' queue.
    [Fact]
    public void RoundEffectWithoutAChoiceJoinsTheRoundEffectsAndTheTurnGoesOn()
    {
        using var game = PlayableInHand("03-2-009", "03-2-009");
        Play(game, "03-2-009");
        Finished("03-2-009");
        // The round effect is matched by id and waited for after the card left the queue, since
        // the test expects it to join only then.
        Fast(() => RoundEffectManager.instance.roundEffects1.Any(c => c.cardID == "03-2-009"), 30);
        PassTurn();
    }

    [Fact]
    public void ShuffleOfTheRowPickedWithItsButtonKillsTheFirstCardAndDrawsTwoThere()
    {
        using var game = PlayableInHand("02-1-014", "02-1-014");
        int row = 1;
        // If row 1 is empty, the deck's first card is moved there so the shuffle has a card to
        // kill.
        if (CardManager.instance.cardsOnBoard[row].Count == 0) CardManager.instance.MoveCard(CardManager.instance.deckCards[0], row);
        Play(game, "02-1-014");
        Fast(() => GameObject.Find("RowButton" + row) != null, 30);
        // The counts are taken once the row button shows, after the play has begun.
        int before = CardManager.instance.cardsOnBoard[row].Count;
        int dead = CardManager.instance.afterlifeCards.Count;
        game.Run("click RowButton" + row);
        Fast(() => FactionManager.instance.pendingFactionCards.Count == 0 || FactionManager.instance.pendingFactionCards[0] is EmptyFactionCard, 60);
        Assert.Null(GameObject.Find("RowButton" + row));
        Assert.Equal(dead + 1, CardManager.instance.afterlifeCards.Count);
        // One card is killed and two are drawn, so the row grows by 2 - 1 = 1.
        Assert.Equal(before + 1, CardManager.instance.cardsOnBoard[row].Count);
    }

    [Fact]
    public void ShuffleOfARowAllProtectedKillsNothingAndDrawsTwoThere()
    {
        using var game = PlayableInHand("02-1-014", "02-1-014");
        Put(1);
        // The card put in row 1 and every card already there are protected.
        Protect(1);
        Play(game, "02-1-014");
        Fast(() => GameObject.Find("RowButton1") != null, 30);
        int before = CardManager.instance.cardsOnBoard[1].Count;
        int dead = CardManager.instance.afterlifeCards.Count;
        game.Run("click RowButton1");
        Finished("02-1-014");
        Assert.Equal(dead, CardManager.instance.afterlifeCards.Count);
        // Nothing is killed, so the row grows by the two draws alone.
        Assert.Equal(before + 2, CardManager.instance.cardsOnBoard[1].Count);
    }

    [Fact]
    public void LastingEffectCardDroppedOnARowStaysThere()
    {
        using var game = PlayableInHand("03-2-008", "03-2-008");
        // The hand's card object is kept so the row slot can be compared by reference.
        FactionCard card = FactionManager.instance.P1Hand.First(c => c.cardID == "03-2-008");
        // The drop x is xDivisions[1] plus 10, divided by 0.9.
        Play(game, "03-2-008", (CardManager.instance.xDivisions[1] + 10) / 0.9f);
        // Slot 0 of rowEffectsCards holds the card while its currentRow reads 1, so the slot index
        // and the row number differ here.
        Fast(() => FactionManager.instance.rowEffectsCards[0] == card, 30);
        Assert.Equal(1, ((LastingEffectCard)card).currentRow);
        Assert.DoesNotContain(card, FactionManager.instance.P1Hand);
    }

    // A protected card of the drawn colour makes the trap leave the row instead, to its owner's discard pile.
    [Theory, InlineData(false), InlineData(true)]
    public void LastingEffectAtTheNextMoveKillsTheCardsOfItsDrawnColourOrLeavesForAProtectedOne(bool victimProtected)
    {
        using var game = PlayableInHand("03-2-008", "03-2-008");
        var trap = (LastingEffectCard)FactionManager.instance.P1Hand.First(c => c.cardID == "03-2-008");
        Play(game, "03-2-008", (CardManager.instance.xDivisions[1] + 10) / 0.9f);
        // The wait holds until a colour has been drawn for the trap and no move-triggered check is
        // still queued, so the colour used below is final.
        Fast(() => trap.cardDrown != null && !GameManager.instance.pendingActions.Any(a => a is CheckForMoveTriggeredLECRequest || a is CheckForMoveTriggeredLECAction), 30);
        PassTurn();
        // The next local move is reached when turn 1's CommDrag is in process with time left and a
        // card in row 3.
        Fast(() => GameManager.instance.turn == 1 && GameManager.instance.GetCurrentAction() is CommDrag && GameManager.instance.GetCurrentAction().inProcess && GameManager.instance.timeCounter > 0 && CardManager.instance.cardsOnBoard[3].Count > 0, 60);
        CommunityCard victim = Put(1);
        // The victim in row 1 gets the trap's drawn colour, so the next move targets it.
        victim.properties.startingCardColor = victim.properties.cardColor = trap.colorDrown;
        if (victimProtected) Protect(1);
        CommunityCard mover = CardManager.instance.cardsOnBoard[3][0].GetComponent<CommunityCard>();
        // The row 3 card is moved to the row set by its starting position, as in PlayableInHand.
        // That move triggers the trap.
        Drag(game, mover, mover.properties.startingPosition == StartingPosition.recruits ? 2 : mover.properties.startingPosition == StartingPosition.loyalists ? 1 : 0);
        Fast(() =>
        {
            // Drag consequences are ended each frame so the trap's check can run.
            if (GameManager.instance.GetCurrentAction() is CommDragConsequence && GameManager.instance.timeCounter > 0) GameManager.instance.EndCurrentAction();
            // A protected victim must see the trap go to the local discard pile; otherwise the
            // victim must reach the afterlife.
            return victimProtected ? FactionManager.instance.p1Discard.Contains(trap) : CardManager.instance.afterlifeCards.Contains(victim.gameObject);
        }, 30);
    }

    // The AI holds Diabolist (move the two best cards of row 1 three rows on) and draws a card it can't value, so it
    // plays Diabolist through the same effect path.
    [Fact]
    public void TheAIPlaysItsFactionCardThroughItsEffect()
    {
        using var game = PlayableInHand("02-4-007", "02-4-007");
        // The two highest-valued deck cards past the first three are drawn by id into row 1 and
        // turned face up.
        var best = CardManager.instance.deckCards.Skip(3).OrderByDescending(c => c.GetComponent<CommunityCard>().properties.value).Take(2).Select(c => c.GetComponent<CommunityCard>().cardID).ToList();
        foreach (string id in best) CardManager.instance.DrawCommunity(false, 1, id).displayFace = DisplayFace.front;
        List<FactionCard> deck = FactionManager.instance.P2FactionDeck;
        FactionCard diabolist = deck.First(c => c is Diabolist), plain = deck.First(c => c is Transference);
        // Diabolist and Transference are moved to the top of the opponent's faction deck, in that
        // order, before the opponent draws.
        deck.Remove(diabolist); deck.Remove(plain); deck.InsertRange(0, new[] { diabolist, plain });
        FactionManager.instance.DrawFaction(PlayerData.instance.oponentPlayer.playerName, PlayerData.instance.oponentPlayer.playerName);
        // Every deck card and every card in row 3 gets a faction draw, so the opponent's moves can
        // bring a faction play.
        foreach (GameObject c in CardManager.instance.deckCards.Concat(CardManager.instance.cardsOnBoard[3])) c.GetComponent<CommunityCard>().properties.factionDraws = 1;

        PassTurn();
        Fast(() => FactionManager.instance.pendingFactionCards.Contains(diabolist), 60);
        // The target is read while Diabolist is still pending, before the board changes.
        CommunityCard target = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
        Fast(() => !FactionManager.instance.pendingFactionCards.Contains(diabolist), 60);
        // The card chosen from row 1 must end in row 4, which is three rows on.
        Assert.Contains(target.gameObject, CardManager.instance.cardsOnBoard[4]);
    }

    [Fact]
    public void LowHangingFruitKillsNoneOfTheProtectedCardsOfRowFiveAndEnds()
    {
        using var game = PlayableInHand("01-1-012", "01-1-012");
        CommunityCard card = Put(5);
        Protect(5);
        Play(game, "01-1-012");
        Finished("01-1-012");
        // The protected card must still be in row 5 after the play.
        Assert.Contains(card.gameObject, CardManager.instance.cardsOnBoard[5]);
    }

    // Right Hand Man finds no second-highest value among cards that all share one, so it goes on to row 3.
    [Fact]
    public void RightHandManSwapsNothingWhenRowsFourAndFiveHoldOneValueAndEnds()
    {
        using var game = PlayableInHand("01-2-009", "01-2-009");
        Put(1); Put(2); Put(4); Put(5);
        foreach (GameObject c in CardManager.instance.cardsOnBoard[4].Concat(CardManager.instance.cardsOnBoard[5]))
            c.GetComponent<CommunityCard>().properties.startingValue = c.GetComponent<CommunityCard>().properties.value = 5;
        Play(game, "01-2-009");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // The first allowed card is dragged to row 2 to finish the play.
        Drag(game, ((CommDragConsequence)CardHead).possibleDrags[0], 2);
        Finished("01-2-009");
    }

    [Fact]
    public void SilentWaveSparesTheCardsWorthTwenty()
    {
        using var game = PlayableInHand("01-1-005", "01-1-005");
        CommunityCard low = Put(4);
        List<CommunityCard> twenties = new[] { Put(4), Put(5) }.ToList();
        // The card worth 3 is the one that must die, while the cards worth 20 must survive.
        low.properties.startingValue = low.properties.value = 3;
        foreach (CommunityCard c in twenties) c.properties.startingValue = c.properties.value = 20;
        Play(game, "01-1-005");
        Finished("01-1-005");
        Assert.Contains(low.gameObject, CardManager.instance.afterlifeCards);
        Assert.All(twenties, c => Assert.DoesNotContain(c.gameObject, CardManager.instance.afterlifeCards));
    }

    [Fact]
    public void ACardItsConditionRefusesStaysInHandWithTheMessage()
    {
        using var game = PlayableInHand("02-3-003", "02-3-003");
        Play(game, "02-3-003");
        // Half a second of frames lets the refusal message appear.
        game.Frames(0.5);
        Assert.Contains("I can't play this faction card right now.", game.Screen());
        Assert.Contains(FactionManager.instance.P1Hand, c => c.cardID == "02-3-003");
        // The faction play stays the head action, so the card can still be played later.
        Assert.True(GameManager.instance.GetCurrentAction() is FactPlayAction);
    }

    [Fact]
    public void ColourChangeTurnsThePickedCardsBrown()
    {
        using var game = PlayableInHand("04-2-009", "04-2-009");
        CommunityCard own = Put(1), other = Put(4);
        // Both cards start red, and both are checked as brown after the effect.
        own.properties.startingCardColor = other.properties.startingCardColor = CardColors.red;
        Play(game, "04-2-009");
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        PickCard(game, own);
        // The second choice is taken only once it offers the other card.
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess && Offered.Contains(other), 30);
        PickCard(game, other);
        // The change has ended once the local round effects hold one entry.
        Fast(() => RoundEffectManager.instance.roundEffects1.Count == 1, 60);
        Assert.Equal(CardColors.brown, own.properties.cardColor);
        Assert.Equal(CardColors.brown, other.properties.cardColor);
    }

    [Fact]
    public void SwapExchangesTheRowsOfTheTwoPickedCards()
    {
        using var game = PlayableInHand("02-4-007", "02-4-007");
        // The card in row 2 and the card in row 5 must trade rows.
        CommunityCard a = Put(2), b = Put(5);
        Play(game, "02-4-007");
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        PickCard(game, a);
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess && Offered.Contains(b), 30);
        PickCard(game, b);
        Fast(() => CardManager.instance.cardsOnBoard[5].Contains(a.gameObject) && CardManager.instance.cardsOnBoard[2].Contains(b.gameObject), 60);
    }

    [Fact]
    public void EvenDealSharesTheCardsOfRowsTwoAndFour()
    {
        using var game = PlayableInHand("04-4-005", "04-4-005");
        // Three cards are added to row 2, and the total over rows 2 and 4 is taken before the
        // play.
        for (int i = 0; i < 3; i++) Put(2);
        int total = CardManager.instance.cardsOnBoard[2].Count + CardManager.instance.cardsOnBoard[4].Count;
        Play(game, "04-4-005");
        Finished("04-4-005");
        Assert.Equal(total, CardManager.instance.cardsOnBoard[2].Count + CardManager.instance.cardsOnBoard[4].Count);
        // The total is kept, and the counts may differ by at most one. For example, 5 cards can
        // end as 3 and 2 or as 2 and 3.
        Assert.InRange(CardManager.instance.cardsOnBoard[2].Count - CardManager.instance.cardsOnBoard[4].Count, -1, 1);
    }

    // With every opposing card protected, Absorption absorbs nothing and asks only for the card to raise.
    [Fact]
    public void AbsorptionWithEveryOpposingCardProtectedEndsAfterTheOwnCardIsPicked()
    {
        using var game = PlayableInHand("04-1-011", "04-1-011");
        CommunityCard own = Put(1);
        Put(4);
        // Rows 4 and 5 are protected, leaving only the local card to choose.
        Protect(4, 5);
        Play(game, "04-1-011");
        Fast(() => CardHead is CommSelectAction && CardHead.inProcess, 30);
        Assert.Contains(own, Offered);
        // The output is captured across the pick and the card's end, and it must contain no
        // exception.
        string output = TestGame.Output(() =>
        {
            PickCard(game, own);
            Finished("04-1-011");
        });
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void AddPointsRaisesEveryCardOfTheRows()
    {
        using var game = PlayableInHand("01-4-009", "01-4-009");
        CommunityCard recruit = Put(2), loyalist = Put(1);
        // The recruit in row 2 must gain 1 and the loyalist in row 1 must gain 2. For example, 4
        // and 6 become 5 and 8.
        int r = recruit.properties.value, l = loyalist.properties.value;
        Play(game, "01-4-009");
        Finished("01-4-009");
        Assert.Equal(r + 1, recruit.properties.value);
        Assert.Equal(l + 2, loyalist.properties.value);
    }

    [Fact]
    public void DrawsPutTheDecksFirstCardsOnTheBoard()
    {
        using var game = PlayableInHand("01-2-004", "01-2-004");
        // The first three deck cards are captured before the play draws them.
        List<GameObject> next = CardManager.instance.deckCards.Take(3).ToList();
        Play(game, "01-2-004");
        Finished("01-2-004");
        Assert.All(next, c => Assert.Contains(CardManager.instance.cardsOnBoard, row => row.Contains(c)));
    }

    [Fact]
    public void PlaceOnTopPutsTheCardNotDraggedBackOnTheDeck()
    {
        using var game = PlayableInHand("04-1-009", "04-1-009");
        CommunityCard dead = Put(1);
        // The killed card is the one that will be revived onto the plateau.
        CardManager.instance.KillCard(dead.gameObject);
        // The deck's first card is read after the kill and before the play, as the card the play
        // draws.
        CommunityCard drawn = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
        Play(game, "04-1-009");
        Fast(() => CardHead is CommDragConsequence && CardHead.inProcess, 30);
        // Single throws unless exactly one plateau card is not the drawn one, and that card is
        // taken as the revived one.
        GameObject revived = CardManager.instance.plateauCards.Single(c => c != drawn.gameObject);
        Drag(game, drawn, 2);
        Fast(() => CardManager.instance.cardsOnBoard[2].Contains(drawn.gameObject), 30);
        Finished("04-1-009");
        // The revived card, left undragged, must now be the deck's first card.
        Assert.Same(revived, CardManager.instance.deckCards[0]);
    }

    [Fact]
    public void SpawnedCopiesArePlacedAsLastingEffectsOnTheOpponentsRows()
    {
        using var game = PlayableInHand("03-3-001", "03-3-001");
        Play(game, "03-3-001");
        Finished("03-3-001");
        // Slots 2 and 3 of rowEffectsCards must both be filled.
        Fast(() => FactionManager.instance.rowEffectsCards[2] != null && FactionManager.instance.rowEffectsCards[3] != null, 30);
        Assert.All(new[] { 2, 3 }, i => Assert.StartsWith("03-4-007-", FactionManager.instance.rowEffectsCards[i].cardID));
        // The two copies' ids share a prefix, and slot 2 holds a BlackMirror.
        Assert.IsType<BlackMirror>(FactionManager.instance.rowEffectsCards[2]);
    }

    // Each condition on an empty board (no cards in any row, none in the afterlife, no lasting effect placed).
    [Theory]
    [InlineData("Absorption_Condition"), InlineData("AscendedMaster_Condition"), InlineData("Banishment_Condition"), InlineData("DisputeResolution_Condition"),
     InlineData("Divinity_Condition"), InlineData("Exfiltration_Condition"), InlineData("GiveAndTake_Condtion"), InlineData("IrresistibleCharm_Condition"),
     InlineData("Kiytana_Condition"), InlineData("Manipulator_Condition"), InlineData("Maven_Condition"), InlineData("MindControl_Condition"),
     InlineData("Number198_Condition"), InlineData("PhantomMoon_Condition"), InlineData("Pilgrimage_Condition"), InlineData("Presha_Condition"),
     InlineData("Rayven_Condition"), InlineData("Scarecrow_Condition"), InlineData("TheGhostCipher_Condition"), InlineData("Utopious_Condition")]
    public void EveryConditionRefusesOnAnEmptyBoard(string condition)
    {
        // No match is started. Only bare CardManager and FactionManager components are created, so
        // the board, the afterlife and the row effects are empty.
        using var game = new TestGame();
        new GameObject("CardManager").AddComponent<CardManager>();
        new GameObject("FactionManager").AddComponent<FactionManager>();
        // The condition type is looked up by the given name, exactly as written, in
        // ConditionToPlay's assembly, then added as a component.
        var cond = (ConditionToPlay)new GameObject("Card").AddComponent(typeof(ConditionToPlay).Assembly.GetType(condition));
        Assert.False(cond.CanPlayRightNow());
    }
}
