/*
 * Plans player 2's turn when GameManager raises AITurn. For each community card in board row 3 it
 * builds a candidate plan: a select action scored from the card's value, its starting position
 * and, when wanted, the best faction value. Move actions follow that greedily spend the card's
 * per-colour movements on other cards, each scored by CalculateMoveDifferenceValue. The plan whose
 * scores sum highest stays in bestActions, and end-of-turn, row-effect and draw actions are
 * appended after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIPlayer : MonoBehaviour {

    public static AIPlayer instance;

    public List<FactionCard> factionHand;
    /// <summary>
    /// Winning candidate plan; replaced whole when a candidate outscores it, then extended with the
    /// fixed end-of-turn actions.
    /// </summary>
    public List<AIAction> bestActions;
    public List<AIAction> actions;
    public FactionCard bestFactionCard;

    public List<FactionCard> pendingFactionCards;

    public int bestFactionCardRow;

    public int totalScore;

    /// <summary>
    /// Draws the candidate being scored would earn: the selected card's community draws plus those
    /// of moved cards starting at position 3.
    /// </summary>
    public int commDraw;
    /// <summary>
    /// Draws of the winning candidate; one AICommDrawAction is queued per draw.
    /// </summary>
    public int bestCommDraw;

    public bool wantToPlayFaction;
    /// <summary>
    /// Recomputed after each candidate from the current best plan, so its final value belongs to
    /// the winner; when true, a faction draw and a row-effect move are appended.
    /// </summary>
    public bool playingFaction;

    /// <summary>
    /// Turns planned so far; planning stops once this reaches GameManager.roundLimit.
    /// </summary>
    public int roundPlayed;

    [HideInInspector]
    public int counter;

    /// <summary>
    /// -7 is the floor CalculateFactionValue restores; only a value above 7 sets wantToPlayFaction
    /// during planning.
    /// </summary>
    public int bestFactionValue = -7;


	// Use this for initialization
	void Start ()
    {
        instance = this;
        bestActions = new List<AIAction>();
        actions = new List<AIAction>();
        pendingFactionCards = new List<FactionCard>();

        factionHand = FactionManager.instance.P2Hand;
    }

    private void OnEnable()
    {
        GameManager.AITurn += StartTurn;
    }

    private void OnDisable()
    {
        GameManager.AITurn -= StartTurn;
    }

    private void StartTurn()
    {
        CardManager.instance.DisableAllCardParticles();
        // Reaching round 4 ends tutorial mode, so CalculateBestMove below does real planning
        // instead of skipping its body.
        if(GameManager.instance.round == 4 && GameManager.instance.tutorial)
        {
            GameManager.instance.tutorial = false;
        }
        if (roundPlayed < GameManager.instance.roundLimit)
        {
            GameManager.instance.waitingForAI = true;
            CalculateBestMove();
            // One hundred per planned action, e.g. 6 actions give a counter of 600.
            counter = 100 * bestActions.Count;
            roundPlayed++;
        }
        else
        {
            UIManager.instance.UpdateActionText(string.Empty);
        }
        
    }

    // Update is called once per frame
    void Update ()
    {
        if (GameManager.instance.turn == 2)
        {
        }
    }

    private void FixedUpdate()
    {

    }

    /// <summary>
    /// Scores one candidate per row-3 card and keeps the best; in tutorial mode the whole body is
    /// skipped, so bestActions gains nothing this turn.
    /// </summary>
    private void CalculateBestMove()
    {
        if (!GameManager.instance.tutorial)
        {



            // Calculate the value of playing a faction card
            CalculateFactionValue();
            // CalculateFactionValue just reset the value to -7, so this fires only if the
            // ReturnValue calls made inside it raised it above 7.
            if (bestFactionValue > 7)
            {
                wantToPlayFaction = true;
            }

            foreach (GameObject item in CardManager.instance.cardsOnBoard[3])
            {
                // Stats de juegos para cada carta
                int moveValue = 0;
                int totalValue = 0;
                int moveDiffValue = 0;

                // Cards already moved by this candidate, so one card is not moved twice within a
                // plan.
                List<CommunityCard> excepCards = new List<CommunityCard>();

                CommunityCard card = item.GetComponent<CommunityCard>();
                // The select score is value plus 1, 2 or 3 for a recruits, loyalists or allies
                // start; e.g. value 2 from loyalists scores 4.
                moveValue += card.properties.value;
                if (card.properties.startingPosition == StartingPosition.recruits)
                {
                    moveValue += 1;
                }
                else if (card.properties.startingPosition == StartingPosition.loyalists)
                {
                    moveValue += 2;
                }
                else if (card.properties.startingPosition == StartingPosition.allies)
                {
                    moveValue += 3;
                }

                if (card.properties.factionDraws > 0 && wantToPlayFaction)
                {
                    moveValue += bestFactionValue;
                }

                // Added before any move, so index 0 of a kept plan is its AICommSelect.
                actions.Add(new AICommSelect(card, moveValue));

                if (card.properties.communityDraws > 0)
                {
                    commDraw += card.properties.communityDraws;
                }
                totalValue += moveValue;

                // Move the cards
                // Get the best card for all the colors and check the movement
                for (int y = 0; y < 8; y++)
                {
                    
                    // Each of the 8 movement slots is one colour, taken by casting the index to
                    // CardColors; positive amounts push cards forward, negative ones push them
                    // back.
                    if (card.properties.movements[y] != 0)
                    {
                        // Positive
                        if (card.properties.movements[y] > 0)
                        {
                            CardColors _color = (CardColors)y;
                            int movesLeft = card.properties.movements[y];
                            // Movement is spent greedily: each pass picks one card, moves it as
                            // far as the remaining amount allows within 0 to 6, and subtracts the
                            // distance actually moved.
                            while (movesLeft > 0)
                            {
                                CommunityCard bestCard = null;
                                // Move two cards one place
                                if (movesLeft == 1)
                                {
                                    // With 1 move left the search covers range 2 to 3, and with 3
                                    // or more it covers range 1 to 3; exactly 2 matches neither,
                                    // so bestCard stays null and the 1 to 5 fallback below runs.
                                    bestCard = CardManager.instance.GetMostValueCardFromColorInRangeMove(2, 3, _color, card);
                                }
                                // Move one card two places
                                else if (movesLeft > 2)
                                {
                                    bestCard = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 3, _color, card);
                                }
                                if (bestCard != null && !excepCards.Contains(bestCard))
                                {
                                    int bestCardPos = CardManager.instance.GetCardPosition(bestCard.gameObject);
                                    // Worked case: a value-3 card at position 2 with 2 moves left
                                    // ends at 4, scores 3 + 3 = 6, and movesLeft drops to 0.
                                    moveDiffValue = CalculateMoveDifferenceValue(bestCardPos,
                                        Mathf.Clamp(bestCardPos + movesLeft, 0, 6), bestCard.properties.value);
                                    
                                    if(bestCard.properties.communityDraws > 0 && bestCardPos == 3)
                                    {
                                        commDraw += bestCard.properties.communityDraws;
                                    }
                                    // The stored amount is the clamped distance, e.g. 1 rather
                                    // than 3 for a card at 5 with 3 moves, since the end is capped
                                    // at 6.
                                    actions.Add(new AICommMove(bestCard, moveDiffValue,
                                        Mathf.Clamp(bestCardPos + movesLeft, 0, 6) - bestCardPos));
                                    excepCards.Add(bestCard);
                                    movesLeft -= Mathf.Clamp(bestCardPos + movesLeft, 0, 6) - bestCardPos;
                                    totalValue += moveDiffValue;

                                    CardManager.instance.excepList.Add(bestCard);
                                }
                                else
                                {
                                    bestCard = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 5, _color, card);
                                    if (bestCard != null && !excepCards.Contains(bestCard))
                                    {
                                        int bestCardPos = CardManager.instance.GetCardPosition(bestCard.gameObject);
                                        moveDiffValue = CalculateMoveDifferenceValue(bestCardPos,
                                            Mathf.Clamp(bestCardPos + movesLeft, 0, 6), bestCard.properties.value);
                                        if(bestCard.properties.communityDraws > 0 && bestCardPos == 3)
                                        {
                                            commDraw += bestCard.properties.communityDraws;
                                        }
                                        actions.Add(new AICommMove(bestCard, moveDiffValue,
                                        Mathf.Clamp(bestCardPos + movesLeft, 0, 6) - bestCardPos));
                                        movesLeft -= Mathf.Clamp(bestCardPos + movesLeft, 0, 6) - bestCardPos;
                                        totalValue += moveDiffValue;
                                        excepCards.Add(bestCard);

                                        CardManager.instance.excepList.Add(bestCard);
                                    }
                                    else
                                    {
                                        // No eligible card for this colour, so its remaining
                                        // movement is dropped.
                                        movesLeft = 0;
                                    }
                                }
                            }
                        }
                        // Negative
                        else if (card.properties.movements[y] < 0)
                        {
                            CardColors _color = (CardColors)y;
                            int movesLeft = Mathf.Abs(card.properties.movements[y]);
                            while (movesLeft > 0)
                            {
                                CommunityCard bestCard = null;

                                bestCard = CardManager.instance.GetLessValueCardFromColorInRangeMove(1, 5, _color, card);
                                if (bestCard != null && !excepCards.Contains(bestCard))
                                {
                                    int bestCardPos = CardManager.instance.GetCardPosition(bestCard.gameObject);
                                    // The end is clamped at 0; e.g. a value-4 card at 4 with 2
                                    // moves goes to 2 and scores -4 - 4 = -8.
                                    moveDiffValue = CalculateMoveDifferenceValue(bestCardPos,
                                        Mathf.Clamp(bestCardPos - movesLeft, 0, 6), bestCard.properties.value);
                                    if (bestCard.properties.communityDraws > 0 && bestCardPos == 3)
                                    {
                                        commDraw += bestCard.properties.communityDraws;
                                    }
                                    actions.Add(new AICommMove(bestCard, moveDiffValue,
                                        Mathf.Clamp(bestCardPos - movesLeft, 0, 6) - bestCardPos));
                                    // The clamped delta is negative here, so adding it subtracts
                                    // the distance moved.
                                    movesLeft += Mathf.Clamp(bestCardPos - movesLeft, 0, 6) - bestCardPos;
                                    totalValue -= moveDiffValue;
                                    excepCards.Add(bestCard);

                                    CardManager.instance.excepList.Add(bestCard);
                                }
                                else
                                {
                                    movesLeft = 0;
                                }
                            }
                        }
                    }
                }

                // A candidate must score strictly higher to win; ties keep the earlier one.
                if (CalculateActionsValue(actions) > CalculateActionsValue(bestActions))
                {
                    // Keeps the working list itself; actions gets a new list below, so later
                    // candidates do not write into it.
                    bestActions = actions;
                    bestCommDraw = commDraw;
                }

                // Resetear las cosas tambien
                CardManager.instance.excepList = new List<CommunityCard>();
                commDraw = 0;
                actions = new List<AIAction>();
                playingFaction = false;
                if (bestActions.Count > 0 && bestActions[0].GetType() == typeof(AICommSelect))
                {
                    if (((AICommSelect)bestActions[0]).selectedCard.properties.factionDraws > 0)
                    {
                        playingFaction = true;
                    }
                }
            }
            // Tail appended after all candidates: end phase, row-effect move, one community draw
            // per bestCommDraw, then a faction draw and a second row-effect move when
            // playingFaction is set.
            bestActions.Add(new AIEndTurnPhase());
            bestActions.Add(new AIRowEffectMove());

            for (int i = 0; i < bestCommDraw; i++)
            {
                bestActions.Add(new AICommDrawAction());
            }

            if (playingFaction)
            {
                bestActions.Add(new AIFactDrawAction());
                bestActions.Add(new AIRowEffectMove());
            }
        }        
    }

    /// <summary>
    /// Resets bestFactionCard to null and bestFactionValue to -7, then calls ReturnValue on each
    /// card in P2Hand; any result ReturnValue returns is ignored here.
    /// </summary>
    public void CalculateFactionValue()
    {
        factionHand = FactionManager.instance.P2Hand;
        bestFactionCard = null;
        bestFactionValue = -7;

        for (int i = 0; i < factionHand.Count; i++)
        {
            factionHand[i].ReturnValue();
        }
    }

    /// <summary>
    /// Scores a move along positions 0 to 6, both ends clamped, with one amount per position left
    /// behind. Forward steps from 1, 2, 3, 4, 5 add 1, value, value, 1, 2. Backward steps from 1,
    /// 2, 3, 4, 5 subtract 2, 1, value, value, 1. Steps from 0 or 6 count nothing.
    /// </summary>
    public int CalculateMoveDifferenceValue(int _startingPos, int _endPos, int _cardValue)
    {
        _startingPos = Mathf.Clamp(_startingPos, 0, 6);
        _endPos = Mathf.Clamp(_endPos, 0, 6);

        int moveValue = 0;
        int moves = Mathf.Abs(_startingPos - _endPos);
        int index = _startingPos;
        bool advancing = false;
        if (_endPos > _startingPos)
        {
            advancing = true;
        }
        // E.g. value 3 from 1 to 4: steps at 1, 2, 3 give 1 + 3 + 3 = 7; from 4 back to 1 gives -3
        // - 3 - 1 = -7; equal ends run no steps and give 0.
        for (int i = _startingPos; i < moves + _startingPos; i++)
        {
            if (advancing)
            {
                switch (index)
                {
                    case 1:
                        moveValue += 1;
                        break;
                    case 2:
                        moveValue += _cardValue;
                        break;
                    case 3:
                        moveValue += _cardValue;
                        break;
                    case 4:
                        moveValue += 1;
                        break;
                    case 5:
                        moveValue += 2;
                        break;
                    default:
                        break;
                }
                index += 1;
            }
            else
            {
                switch (index)
                {
                    case 1:
                        moveValue -= 2;
                        break;
                    case 2:
                        moveValue -= 1;
                        break;
                    case 3:
                        moveValue -= _cardValue;
                        break;
                    case 4:
                        moveValue -= _cardValue;
                        break;
                    case 5:
                        moveValue -= 1;
                        break;
                    default:
                        break;
                }
                index -= 1;
            }
        }
        return moveValue;
    }

    /// <summary>
    /// Sums the scores of AICommSelect and AICommMove only, matched by exact type, so end-phase and
    /// draw actions add nothing; an empty list gives 0.
    /// </summary>
    private int CalculateActionsValue(List<AIAction> _list)
    {
        int val = 0;
        foreach (AIAction action in _list)
        {
            if(action.GetType() == typeof(AICommSelect))
            {
                val += ((AICommSelect)action).score;
            }
            else if(action.GetType() == typeof(AICommMove))
            {
                val += ((AICommMove)action).score;
            }
        }
        return val;

    }
}
