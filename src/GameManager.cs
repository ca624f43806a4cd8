/*
 * Runs a two-player card match as a timed state machine driven by round, phase and timeCounter.
 * FixedUpdate advances the match only when no round effect is active and the faction card queue is
 * empty, idle or handed back to the game; otherwise RoundEffectManager or FactionManager is
 * updated instead. Round 0 shuffles and fills the decks, draws one card per side to decide who
 * picks turn order, deals the starting community cards and sets the first turn. Rounds 1 and up
 * cycle phases 0 to 4 on each turn, while queued MoWActions in pendingActions run one at a time
 * from the front and pause the phases until the queue is empty. Once round passes roundLimit, the
 * scores of rows 0–2 and 4–6 decide the result, and endDelay counts down to the end screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;


/// <summary>
/// Single scene-wide controller reached through instance, which Awake sets; other scripts read and
/// write its public fields such as timeCounter, pendingActions and turn.
/// </summary>
public class GameManager : MonoBehaviour
{
    //Turn Management
    [Header("Tutorial")]
    public bool tutorial;
    public static GameManager instance;

    [HideInInspector]
    public GameResults gameResult;

    /// <summary>
    /// initialCommunityCardsToDraw is the number of CommDrawActions queued in round 0, phase 3;
    /// zero queues none.
    /// </summary>
    [Space(10)]
    [Header("Testing Purposes")]
    public int initialCommunityCardsToDraw;

    /// <summary>
    /// playingFaction is cleared in phases 0 and 1 of each playing round and is never set true in
    /// this class.
    /// </summary>
    [Space(10)]
    public bool playingFaction;

    public NetworkManager networkManager;

    /// <summary>
    /// Overwritten in Awake from PlayerData.roundSelected; the match plays rounds 1 to roundLimit
    /// and ends once round reaches roundLimit + 1.
    /// </summary>
    public int roundLimit;

    [HideInInspector]
    public int round = 0;//Keeps track of which round this is in the game. Round 0 is the setup round.

    /// <summary>
    /// turn is 1 while it is the local player's turn and 2 for the opponent, as set in round 0
    /// phase 5; Update reacts each time it changes.
    /// </summary>
    [HideInInspector]
    public int turn = 0;

    /// <summary>
    /// phase is the step within round 0 or within a turn; FinishPhase adds one, and round 0 phase 5
    /// resets it to 0.
    /// </summary>
    [HideInInspector]
    public int phase = 0;
    /// <summary>
    /// Step of the leader-card draw in round 0 phase 1: 0 arranges the deck, 1 draws the local
    /// card, 2 draws the opponent card and compares the two.
    /// </summary>
    private int subPhase;

    private int prevPhase;
    /// <summary>
    /// Turn seen at the end of the previous Update, so turn-change work runs once per change.
    /// </summary>
    private int prevTurn;

    /// <summary>
    /// alreadyDrawn gates each leader draw in phase 1 and is reset to false when each draw subphase
    /// ends, so the next draw can happen.
    /// </summary>
    [HideInInspector]
    public bool alreadyDrawn = false;
    /// <summary>
    /// Only the action at index 0 is updated (CustomUpdate in FixedUpdate, CustomRealUpdate in
    /// Update), and while the list is non-empty no phase advances; FinishGame clears it.
    /// </summary>
    public List<MoWAction> pendingActions;

    //start of game variables
    private int leader;    //tells us who is the leader of the game  1 - you are leader 2 - oponent is leader
    /// <summary>
    /// True when the opponent moves first; set through PickTurnOrder and read in round 0 phase 5.
    /// </summary>
    public bool inverseTurnOrder = false;
    public Animator turnPicker;

    [HideInInspector]

    /// <summary>
    /// This is like turn picker but the invisible version 
    /// </summary>
    public GameObject barFront;
    /// <summary>
    /// Community cards offered for picking; Update drops each one once it becomes locked.
    /// </summary>
    public List<CommunityCard> possiblePicks;

    /// <summary>
    /// timeCounter counts down FixedUpdate steps in round 0; EndCurrentAction, PickTurnOrder and
    /// LastingEffectCard.DroppedInRow set it to -1 to end the current wait.
    /// </summary>
    [HideInInspector]

    public int timeCounter = 5 * 100; //time because cards are slow
    /// <summary>
    /// endDelay is the game-over countdown: 50 means scores are still to be compared, 49 down to 1
    /// are waiting steps, 0 shows the end screen, and below 0 nothing more happens.
    /// </summary>
    [HideInInspector]

    public int endDelay = 5 * 10;

    //AI Variables
    public bool waitingForAI = false;

    /// <summary>
    /// The inspector value is replaced with roundLimit on every FixedUpdate, so the end music
    /// starts on the last round.
    /// </summary>
    [Range(0, 8)]
    public int roundToStartMusic;

    /// <summary>
    /// Makes phase 3 of a playing round take two passes: the first only sets it, the second ends
    /// the turn's round effects.
    /// </summary>
    bool alreadyAddedDraws = false;
    /// <summary>
    /// Keeps the result jingle to one play per match.
    /// </summary>
    bool alreadyPlayedEndgameSound = false;

    private void Awake()
    {
        // LastingEffectCard and the other scripts reach this manager through instance.
        instance = this;
        // Restores every community card's copy count to its full number at the start of each
        // match.
        foreach (CommunityCardValues ccv in PlayerData.instance.communityCards)
        {
            ccv.currentNumberOfCopies = ccv.numberOfCopies;
        }
        roundLimit = PlayerData.instance.roundSelected;
        // A four-round match enables the images on the objects named BlockRound1 to BlockRound4.
        if (roundLimit == 4)
        {
            GameObject.Find("BlockRound1").GetComponent<Image>().enabled = true;
            GameObject.Find("BlockRound2").GetComponent<Image>().enabled = true;
            GameObject.Find("BlockRound3").GetComponent<Image>().enabled = true;
            GameObject.Find("BlockRound4").GetComponent<Image>().enabled = true;

        }

        pendingActions = new List<MoWAction>();
        possiblePicks = new List<CommunityCard>();
        // Replaces the 500 from the field initializer, so round 0 phase 0 counts down from 300.
        timeCounter = 3 * 100;
    }

    /// <summary>
    /// Accepted only in round 0 while a TurnOrderPickAction at the head of the queue is in process;
    /// other calls do nothing. It queues a SelectedTurnOrderRequest naming who goes first (the
    /// opponent when _inverseTurnOrder is true, else the local player), stores the choice and sets
    /// timeCounter to -1.
    /// </summary>
    public void PickTurnOrder(bool _inverseTurnOrder)
    {
        if (round == 0 )
        {
            if ( pendingActions.Count != 0)
            {

                if (pendingActions[0].GetType() == typeof(TurnOrderPickAction))
                {
                    if(pendingActions[0].inProcess == true)
                    {
                        if (_inverseTurnOrder == true)
                        {
                            pendingActions.Add(new SelectedTurnOrderRequest(PlayerData.instance.oponentPlayer.playerName));
                        }
                        else
                        {
                            pendingActions.Add(new SelectedTurnOrderRequest(PlayerData.instance.localPlayer.playerName));

                        }
                        inverseTurnOrder = _inverseTurnOrder;
                        timeCounter = -1;
                    }
                        
                }
                    
            }
        }
    }

    /// <summary>
    /// Returns the action now in control, by priority: an active round-effect mode first, then the
    /// head faction card, then this manager's own queue; returns null when the chosen source has no
    /// action.
    /// </summary>
    public MoWAction GetCurrentAction()
    {
        MoWAction toReturn = null;

        bool inEffect = false;
        bool inFaction = false;
        bool inActionEnded = false;
        if (RoundEffectManager.instance.mode != RoundEffectManager.Mode.None)
        {
            inEffect = true;
        }
        if(FactionManager.instance.pendingFactionCards.Count > 0)
        {
            inFaction = true;
            if(FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
            {
                // An in-process GMAction at the front of the head faction card's actions makes the
                // faction branch be skipped, so the game queue is read instead.
                if( FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                {
                    if( FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                    {
                        inActionEnded = true;
                    }
                }
            }

        }

        if (inEffect)
        {
            // The mode's name selects both the list of pending round-effect cards and, on the
            // first of them, the action list for that mode.
            string modeName = RoundEffectManager.instance.mode.ToString();
            List<RoundEffectCard > recList = RoundEffectManager.instance.pendingRECLists.GetListByName(modeName);

            // An empty list leaves toReturn null; the lower-priority queues are not checked in
            // that case.
            if(recList.Count > 0)
            {
                ListOfActions actionList = recList[0].actionsLists.GetListByName(modeName);

                if(actionList.actions.Count > 0)
                {
                    toReturn = actionList.actions[0];
                }
            }
        }
        else if(inFaction && !inActionEnded)
        {
            if(FactionManager.instance.pendingFactionCards[0].actions.Count != 0)
            {
                toReturn = FactionManager.instance.pendingFactionCards[0].actions[0];
            }
        }
        else if(instance.pendingActions.Count > 0)
        {
            toReturn = instance.pendingActions[0];
        }



        return toReturn;
    }
   

    /// <summary>
    /// Setting timeCounter to -1 ends any countdown waiting on it; for example in round 0 phase 0
    /// with an empty queue, the next step reaches -2, which is at most 90, so the phase advances.
    /// </summary>
    public void EndCurrentAction()
    {
        timeCounter = -1;
    }

    // Update is called once per frame
    void Update()
    {

        // Turn-change work runs once, on the first frame after turn changes.
        if (turn != prevTurn)
        {
            if(turn == 2)
            {
                // On the opponent's turn a placeholder card built from emptyCardPF is queued; if
                // it is an inactive EmptyFactionCard at the front, FixedUpdate's playEmpty check
                // lets the game loop keep running.
                FactionManager.instance.pendingFactionCards.Add(Instantiate(PlayerData.instance.emptyCardPF).GetComponent<FactionCard>());

            }

            if(turn == 1)
            {
                // Back on the local turn, a leading EmptyFactionCard is removed; only the front
                // card is checked.
                if (FactionManager.instance.pendingFactionCards.Count > 0)
                {
                    if (FactionManager.instance.pendingFactionCards[0].GetType() == typeof(EmptyFactionCard))
                    {
                        FactionManager.instance.pendingFactionCards.Remove(FactionManager.instance.pendingFactionCards[0]);

                    }
                }
            }
            

        }

        //check to see if locked at any time during the updateS 
        foreach (CommunityCard cc in possiblePicks)
        {
            // The break after Remove is needed because changing a list during foreach throws; as a
            // result at most one locked card leaves possiblePicks per frame.
            if (cc.properties.isLocked)
            {
                // Child 1 of the card holds its particles, which are switched off as the card
                // stops being pickable.
                cc.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                possiblePicks.Remove(cc);
                break;
            }
        }


        if (pendingActions.Count > 0)
        {
            // The head action gets its per-frame update here and its fixed-step update in
            // FixedUpdate.
            pendingActions[0].CustomRealUpdate();
        }


        prevTurn = turn;


    }

    /// <summary>
    /// Music and game-over checks run first on every fixed step; then exactly one of round effects,
    /// the phase machine or head action, faction cards, or the game-over countdown is updated.
    /// </summary>
    private void FixedUpdate()
    {

        if(roundToStartMusic != roundLimit)
        {
            roundToStartMusic = roundLimit;
        }

        // In an eight-round match the high ambient track is requested on every step of round 5.
        if(roundLimit == 8 && round == 5)
        {
            MusicManager.instance.StartHighAmbient();
        }

        if(round == roundToStartMusic)
        {
            MusicManager.instance.StartEndMusic();
        }

        // Runs once, on the first step after the last round: rows 0–2 add up to the local score
        // and rows 4–6 to the opponent's, with row 3 not counted; for example 40 against 35 plays
        // the victory jingle.
        if(round > roundToStartMusic && alreadyPlayedEndgameSound == false)
        {
            alreadyPlayedEndgameSound = true;
            int opponentScore = 0;
            int playerScore = 0;

            for (int x = 0; x < 3; x++)
            {
                foreach (GameObject _card in CardManager.instance.cardsOnBoard[x])
                {
                    playerScore += _card.GetComponent<CommunityCard>().properties.value;
                }
            }

            for (int x = 4; x < 7; x++)
            {
                foreach (GameObject _card in CardManager.instance.cardsOnBoard[x])
                {
                    opponentScore += _card.GetComponent<CommunityCard>().properties.value;
                }
            }
            if (playerScore > opponentScore)
            {
                MusicManager.instance.PlayVictory();
                
            }
            else if(playerScore == opponentScore)
            {
                MusicManager.instance.PlayTie();
            }
            else if(playerScore < opponentScore)
            {
                MusicManager.instance.PlayDefeat();

            }
        }

        // While a round-effect mode is active, only RoundEffectManager advances.
        if (RoundEffectManager.instance.mode != RoundEffectManager.Mode.None)
        {
            RoundEffectManager.instance.CustomUpdate();

            
        }
        else
        {
            bool EMPTY = false;
            bool mid = false;
            bool playEmpty = false;
            
            // The game's own loop may run in three cases: no faction card is queued (EMPTY), the
            // front card's first action is an in-process GMAction (mid), or the front card is an
            // inactive EmptyFactionCard (playEmpty).
            if(FactionManager.instance.pendingFactionCards.Count == 0)
            {
                EMPTY = true;
            }
            else
            {
                if (FactionManager.instance.pendingFactionCards[0].inProcess == true)
                {
                    if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
                    {
                        if (FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                        {
                            if (FactionManager.instance.pendingFactionCards[0].actions[0].inProcess == true)
                            {
                                mid = true;
                            }
                        }
                    }

                }


                if (FactionManager.instance.pendingFactionCards[0].GetType() == typeof(EmptyFactionCard))
                {
                    if (((EmptyFactionCard)FactionManager.instance.pendingFactionCards[0]).active == false)
                    {
                        playEmpty = true;

                    }
                }
            }


            // The loop also needs waitingForAI false and round no higher than roundLimit; for
            // example with roundLimit 8, round 9 fails here and control falls to the game-over
            // branches.
            if ((EMPTY || mid || playEmpty) && waitingForAI == false && round < roundLimit + 1)
            {
                // Phases only advance when the queue is empty; otherwise the head action is
                // updated, so actions queued by a phase finish before the next phase runs.
                if (pendingActions.Count == 0)
                {
                    if (round == 0)
                    {
                        if (phase == 0)
                        {
                            // Round 0 phase 0 counts down from 300: shuffle at 299, fill the
                            // community deck at 297, fill the faction decks at 295, queue the
                            // redraw and ready-wait at 100, and leave the phase at 90 or below.
                            timeCounter--;

                            if (timeCounter == 100 * 3 - 1)
                            {
                                // In the tutorial this step does not shuffle the deck.
                                if (!tutorial)
                                {
                                    CardManager.instance.ShuffleCommunityCards();
                                }
                            }

                            if (timeCounter == 100 * 3 - 3)
                            {
                                //thir numver is Where the actial action will take place where the - numbers tell us when the next stage will show up
                                CardManager.instance.FillCommunityDeck();
                            }
                            if (timeCounter == 100 * 3 - 5)
                            {
                                //thir numver is Where the actial action will take place where the - numbers tell us when the next stage will show up
                                FactionManager.instance.FillFactionDecks();
                            }
                            if (timeCounter == 100)
                            {

                                if (!tutorial)
                                {
                                    // Refreshes the artwork of the first six cards of
                                    // P1FactionDeck before the redraw.
                                    for (int x = 0; x < 6; x++)
                                    {
                                        FactionManager.instance.P1FactionDeck[x].UpdateArtWork();
                                    }
                                    // These two actions pause the countdown at 100, because this
                                    // branch is not reached while the queue is non-empty; counting
                                    // resumes once it empties.
                                    pendingActions.Add(new RedrawAction());
                                    pendingActions.Add(new WaitForOpponentReady());
                                }
                            }
                            else if (timeCounter <= 90)
                            {
                                // timeCounter is reset to 300 for phase 1's leader draw, which
                                // uses steps 299 down to 0.
                                timeCounter = 300;
                                phase++;
                            }
                        }
                        else if (phase == 1)
                        {
                            timeCounter--;

                            if (subPhase == 0)
                            {
                                // On the non-host, the top two deck cards trade places before the
                                // leader draws, so the two draws below take them in the opposite
                                // order from an unswapped deck.
                                if (PlayerData.instance.isHost == false)
                                {
                                    GameObject temp = CardManager.instance.deckCards[0];
                                    CardManager.instance.deckCards[0] = CardManager.instance.deckCards[1];
                                    CardManager.instance.deckCards[1] = temp;
                                }
                                subPhase = 1;
                            }
                            else if (subPhase == 1)
                            {
                                // Draws the local leader card to P1Draw; it is shown at normal
                                // size at step 200, and subphase 2 starts at 150 or below.
                                if (alreadyDrawn == false)
                                {
                                    CardManager.instance.commForLeader1 = CardManager.instance.DrawForLeader();
                                    MoWSoundManager.instance.PlayCardDrawnSound();
                                    CardManager.instance.commForLeader1.position = CardManager.instance.P1Draw;
                                }

                                if (timeCounter == 200)
                                {
                                    CardManager.instance.commForLeader1.DisplSize = DisplaySize.normal;

                                }


                                if (timeCounter <= 150)
                                {

                                    subPhase = 2;
                                    alreadyDrawn = false;
                                }

                            }
                            else if (subPhase == 2)
                            {
                                // Draws the opponent's leader card to P2Draw, shown at normal size
                                // at step 50; at 0 the two values are compared.
                                if (alreadyDrawn == false)
                                {
                                    CardManager.instance.commForLeader2 = CardManager.instance.DrawForLeader();
                                    MoWSoundManager.instance.PlayCardDrawnSound();
                                    CardManager.instance.commForLeader2.position = CardManager.instance.P2Draw;
                                }


                                if (timeCounter == 50)
                                {
                                    CardManager.instance.commForLeader2.DisplSize = DisplaySize.normal;

                                }


                                if (timeCounter <= 0)
                                {
                                    alreadyDrawn = false;
                                    // The higher value decides who picks turn order, e.g. 9
                                    // against 4 sets leader to 1; equal values restart the draw at
                                    // subphase 0 with timeCounter 300, which also keeps the check
                                    // below from finishing the phase.
                                    if (CardManager.instance.commForLeader1.properties.value > CardManager.instance.commForLeader2.properties.value)
                                    {
                                        UIManager.instance.YourTurnSprt("You pick turn order");
                                        leader = 1;
                                    }
                                    else if (CardManager.instance.commForLeader1.properties.value < CardManager.instance.commForLeader2.properties.value)
                                    {
                                        UIManager.instance.YourTurnSprt("Opponent picks turn order");
                                        leader = 2;
                                    }
                                    else
                                    {
                                        subPhase = 0;
                                        timeCounter = 300;
                                    }

                                    // Both leader cards are removed in every outcome, ties
                                    // included; the host and non-host remove them in opposite
                                    // order.
                                    if (PlayerData.instance.isHost)
                                    {
                                        CardManager.instance.KillCard(CardManager.instance.commForLeader1.gameObject);
                                        CardManager.instance.KillCard(CardManager.instance.commForLeader2.gameObject);
                                    }
                                    else
                                    {

                                        CardManager.instance.KillCard(CardManager.instance.commForLeader2.gameObject);
                                        CardManager.instance.KillCard(CardManager.instance.commForLeader1.gameObject);
                                    }



                                }
                            }


                            // Phase 1 ends only when the countdown reached 0 without a tie.
                            if (timeCounter <= 0)
                            {
                                FinishPhase();
                            }


                        }
                        else if (phase == 2)
                        {
                            // Phase 2 passes straight through.
                            FinishPhase();
                        }
                        else if (phase == 3)
                        {
                            //This is the draw of community cards for each player. 
                            for (int i = 0; i < initialCommunityCardsToDraw; i++)
                            {
                                // The queued draws run before phase 4, since phases wait for an
                                // empty queue.
                                pendingActions.Add(new CommDrawAction((int)StartingPosition.neutral, "null"));
                            }
                            FinishPhase();
                        }
                        else if (phase == 4)
                        {
                            //the person who picks turn order gets to pick whether they are player one or not
                            if (leader == 1)
                            {
                                // The local leader gets a TurnOrderPickAction, whose choice
                                // arrives through PickTurnOrder.
                                pendingActions.Add(new TurnOrderPickAction());
                            }
                            else
                            {
                                // Against a human opponent the game waits for their choice;
                                // against an AI, one side is chosen at random with even odds and
                                // sent through NetworkManager, only while isWaitingForPlayer is
                                // true, which is then cleared.
                                if (PlayerData.instance.oponentPlayer.isAI == false)
                                {
                                    pendingActions.Add(new GenericWaitForOtherPlayer());
                                }
                                else
                                {
                                    if (PlayerData.instance.isWaitingForPlayer == true)
                                    {
                                        int randomize = Random.Range(0, 2);

                                        if (randomize == 0)
                                        {
                                            NetworkManager.instance.SelectedStartingPlayer(
                                             PlayerData.instance.oponentPlayer.playerName);
                                        }
                                        else
                                        {
                                            NetworkManager.instance.SelectedStartingPlayer(
                                                 PlayerData.instance.localPlayer.playerName);
                                        } 

                                        PlayerData.instance.isWaitingForPlayer = false;
                                    }


                                }

               

                            }

                            FinishPhase();

                        }
                        else if (phase == 5)
                        {
                            //chooses turn order
                            round = 1;
                            // With round now 1 and phase 0, the next step enters the playing
                            // rounds.
                            phase = 0;

            

                            // When the opponent moves first, turn 2 starts and an AI opponent is
                            // told to begin; otherwise turn 1 starts along with the turn timer on
                            // the server.
                            if (inverseTurnOrder == true)
                            {
                                UIManager.instance.YourTurnSprt("Opponent Turn");
                                turn = 2;

                                RoundEffectManager.instance.StartTurn(2);

                                if (PlayerData.instance.oponentPlayer.isAI)
                                {
                                    AIPlayerNew.instance.StartTurn();
                                }

                            }
                            else
                            {
                                turn = 1;
                                UIManager.instance.YourTurnSprt("Your Turn");
                                Debug.Log(round);
                                RoundEffectManager.instance.StartTurn(1);

                                TimerManager.instance.StartTimerOnServer();

                            }

                            UIManager.instance.UpdateRoundUI(round);
                        }
                    }
                    else if (round < 9)
                    {
                        // Playing rounds cycle phases 0 to 4 on each turn; round 9 and above never
                        // get here, and the outer check also caps round at roundLimit.
                        if (phase == 0)
                        {
                            playingFaction = false;

                            CardManager.instance.DisableAllCardParticles();

                            List<CommunityCard> commList = new List<CommunityCard>();

                            // Row 3 of cardsOnBoard holds the cards offered for picking; the list
                            // is built on every turn but only used on the local turn.
                            foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                            {
                                commList.Add(card.GetComponent<CommunityCard>());
                            }
                            UIManager.instance.UpdateRoundUI(round);
                            if (turn == 1)
                            {
                                
                                if (tutorial)
                                {
                                    // In tutorial rounds 1 to 3 only the card at index 1 of row 3
                                    // may be picked; later tutorial rounds queue no pick.
                                    if (round == 1 || round == 2)
                                    {
                                        commList = new List<CommunityCard>();
                                        commList.Add(CardManager.instance.cardsOnBoard[3][1].GetComponent<CommunityCard>());

                                        pendingActions.Add(new CommDrag(commList));
                                    }
                                    else if (round == 3)
                                    {
                                        commList = new List<CommunityCard>();
                                        commList.Add(CardManager.instance.cardsOnBoard[3][1].GetComponent<CommunityCard>());

                                        pendingActions.Add(new CommDrag(commList));
                                    }
                                }
                                else
                                {
                                    pendingActions.Add(new CommDrag(commList));
                                    // auxValue gets the local player's lead before the pick, e.g.
                                    // scores 30 and 42 give -12.
                                    int tut = CardManager.instance.Player1Score() - CardManager.instance.Player2Score();
                                    PlayerData.instance.GetComponent<AchievementManager>().auxValue = tut;
                                }


                                UIManager.instance.YourTurnSprt("Pick a community Card");

                                CommDrawManager.instance.RecordCards();
                            }

                            FinishPhase();
                        }
                        else if (phase == 1)
                        {
                            playingFaction = false;
                            FinishPhase();
                        }
                        else if (phase == 2)
                        {
                            alreadyAddedDraws = false;

                            FinishPhase();
                        }

                        else if (phase == 3)
                        {

                            // Phase 3 finishes on its second pass with an empty queue: the first
                            // pass only sets the flag, the second ends the local player's turn
                            // effects with EndTurn(1).
                            if (alreadyAddedDraws == false)
                            {
                                alreadyAddedDraws = true;
                            }
                            else
                            {
                                RoundEffectManager.instance.EndTurn(1);
                                FinishPhase();
                            }

                        }
                        else if (phase == 4)
                        {

                            // Phase 4 never calls FinishPhase; on the local turn while rounds
                            // remain it queues an EndTurnRequest, and the score and round UI are
                            // refreshed.
                            if (turn == 1)
                            {
                                if (round < roundLimit + 1)
                                {
                                    pendingActions.Add(new EndTurnRequest());
                                }
                            }

                            CardManager.instance.UpdateScoreUI();
                            UIManager.instance.UpdateRoundUI(round);
                        }
                    }




                }
                else
                {
                    // Only the head action advances; it stays at the front until removed
                    // elsewhere.
                    pendingActions[0].CustomUpdate();
                }
            }
            else if (round < roundLimit + 1)
            {
                // Faction cards advance here when a faction card holds control or waitingForAI is
                // true.
                FactionManager.instance.CustomUpdate();
                
            }
            else if (endDelay == 50)
            {
                // Runs once after the last round: scores are compared and FinishGame sets endDelay
                // to 49, so the waiting steps follow.
                endDelay--;
                //timer to end game here
                int opponentScore = 0;
                int playerScore = 0;

                for (int x = 0; x < 3; x++)
                {
                    for (int i = 0; i < CardManager.instance.cardsOnBoard[x].Count; i++)
                    {
                        playerScore += CardManager.instance.cardsOnBoard[x][i].GetComponent<CommunityCard>().properties.value;
                    }
                }

                for (int x = 4; x < 7; x++)
                {
                    for (int i = 0; i < CardManager.instance.cardsOnBoard[x].Count; i++)
                    {
                        opponentScore += CardManager.instance.cardsOnBoard[x][i].GetComponent<CommunityCard>().properties.value;
                    }
                }

                // Victory achievements are tested independently: 120 against 50 is a 70-point win
                // that passes the 50-point and two-times checks but not three times (150), and the
                // 50-point check reports playerScore rather than the margin. An opponent score of
                // 0 passes every multiple check.
                if (playerScore > opponentScore)
                {
                    FinishGame(GameResults.Victory);
                    if (playerScore - opponentScore >= 50)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Win By", playerScore);
                    }
                    if (playerScore > 2 * opponentScore)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Win by two times the score", 1);
                    }
                    if (playerScore > 3 * opponentScore)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Win by three times the score", 1);
                    }
                    if (playerScore > 4 * opponentScore)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Win by four times the score", 1);
                    }
                    if(playerScore - opponentScore == 1)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Win by 1 point", 1);
                    }
                    OnEndGame(GameResults.Victory);


                }
                else if (playerScore < opponentScore)
                {
                    FinishGame(GameResults.Defeat);
                    // Losing by exactly one point updates its own achievement.
                    if(playerScore - opponentScore == -1)
                    {
                        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Lose by 1 point", 1);
                    }
                    OnEndGame(GameResults.Defeat);
                }
                else
                {
                    FinishGame(GameResults.Draw);
                    GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Tie game", 1);
                    OnEndGame(GameResults.Draw);

                }
            }
            else if (endDelay == 0)
            {
                // The end screen appears when endDelay reaches 0; moving to -1 keeps it from being
                // shown again, since later steps only decrement.
                UIManager.instance.EndGame();
                endDelay--;
            }
            else
            {
                endDelay--;
            }
        }
    }       
    
    /// <summary>
    /// Advances to the next phase, which runs on a later FixedUpdate pass.
    /// </summary>
    public void FinishPhase()
    {
        phase++;
    }

    public void EndTurnEvent(bool yourTurn)
    {
        OnEndTurn(yourTurn);
    }

    /// <summary>
    /// Ends the match from any caller: clears both action queues and all particles, pushes round
    /// past roundLimit so FixedUpdate enters the game-over branches, and stores the result. Setting
    /// endDelay to 49 skips the score comparison, which needs 50, so a result passed in here, such
    /// as TimeVictory, is kept.
    /// </summary>
    public void FinishGame(GameResults result)
    {
        pendingActions.Clear();
        FactionManager.instance.pendingFactionCards.Clear();

        CardManager.instance.DisableAllCardParticles();
        ParticleManager.instance.clearAreaParticles();
        ParticleManager.instance.clearRowParticles();
        round = roundLimit + 1;

        gameResult = result;
        endDelay = 49;
        
    }

    public delegate void ChangeTurnTo2();

    public static event ChangeTurnTo2 AITurn;

    /// <summary>
    /// This class itself produces only Victory, Defeat and Draw.
    /// </summary>
    public enum GameResults { Victory, Defeat, Draw, TimeVictory, TimeDefeat, SurrenderVictory, SurrenderDefeat }

    public delegate void EndTurn(bool yourTurn);
    public delegate void EndGame(GameResults result);


    /// <summary>
    /// OnEndTurn is raised by EndTurnEvent, and OnEndGame once the final scores have been compared.
    /// </summary>
    public static event EndTurn OnEndTurn;
    public static event EndGame OnEndGame;

    
}
