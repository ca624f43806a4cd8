/*
 * Runs the same kill-then-advance sequence with boolean flags instead of a counter, and without
 * filtering out protected or frozen cards. The first call gathers the row 1 and row 5 kill
 * candidates and queues the selection. When a selected card is seen, the select action is dropped
 * and the other candidates are reset. Next, a drag of row 2 cards to row 1 or row 5 is queued
 * once. The closing branch runs only when alreadyMovedCard is set and the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillAndAdvance_OLD : FactionCard
{
    [HideInInspector] public List<CommunityCard> possibleKills;
    [HideInInspector] public List<CommunityCard> possibleMoves;
    /// <summary>
    /// Set when there is nothing to kill or once a selection has been handled.
    /// </summary>
    [HideInInspector] public bool alreadyKilledCard;
    [HideInInspector] public bool alreadyMovedCard;

    /// <summary>
    /// Keeps the drag from being queued more than once.
    /// </summary>
    [HideInInspector] public bool alreadyAddedMove;


    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            possibleKills = new List<CommunityCard>();

            foreach (GameObject card in CardManager.instance.cardsOnBoard[1])
            {
                possibleKills.Add(card.GetComponent<CommunityCard>());
            }

            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                possibleKills.Add(card.GetComponent<CommunityCard>());
            }

            possibleMoves = new List<CommunityCard>();

            foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
            {
                possibleMoves.Add(card.GetComponent<CommunityCard>());
            }

            // With nothing to kill, the flow goes straight to the move phase.
            if (possibleKills.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleKills, "KILL", false));
            }
            else
            {
                alreadyKilledCard = true;
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                // The front action is updated before the flags are checked, on every call.
                actions[0].CustomUpdate();
            }

            if (!alreadyKilledCard)
            {
                // No kill request is queued here; the select action is removed from the queue
                // directly.
                if (CardManager.instance.selectedCard != null)
                {
                    if (actions[0].GetType() == typeof(CommSelectAction))
                    {
                        foreach (CommunityCard card in ((CommSelectAction)actions[0]).possiblePicks)
                        {
                            // Every candidate except the selected one is made unselectable and set
                            // back to normal size.
                            if (card != CardManager.instance.selectedCard)
                            {
                                card.possibleSelect = false;
                                card.DisplSize = DisplaySize.normal;
                                Debug.Log("achicando");
                            }
                        }

                        actions.Remove(actions[0]);
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        alreadyKilledCard = true;
                    }
                }
            }
            else if (!alreadyMovedCard)
            {
                if (!alreadyAddedMove)
                {
                    alreadyAddedMove = true;

                    List<CommunityCard> commCards = new List<CommunityCard>();
                    // Row 2 is read again at this point instead of using possibleMoves.
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                    {
                        commCards.Add(card.GetComponent<CommunityCard>());
                    }

                    if (commCards.Count > 0)
                    {
                        int[] posibleMoves = new int[] { 1, 5 };
                        actions.Add(new CommDragConsequence(commCards, posibleMoves, false));
                    }
                    else
                    {
                        // With no row 2 cards, the move phase is marked done at once.
                        alreadyMovedCard = true;
                    }
                }
            }
            else if (actions.Count == 0)
            {
                FactionManager.instance.pendingFactionCards.Remove(this);
                // timeCounter is set to -1 right after the card leaves the pending list.
                GameManager.instance.timeCounter = -1;
            }
        }
    }
}
