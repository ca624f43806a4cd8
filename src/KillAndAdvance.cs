/*
 * Runs a two-step effect: the player kills one unprotected card from row 1 or row 5, then drags an
 * unprotected, unfrozen row 2 card to row 1 or row 5. Both candidate lists are gathered on the
 * first call. Later calls advance the action queue. While a CommSelectAction is at the front,
 * CardManager.selectedCard is polled, and a pick is turned into a CardKillRequest. The stuffLeft
 * counter queues each step only when the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillAndAdvance : FactionCard
{
    /// <summary>
    /// Kill candidates exclude only ally-protected cards, so frozen cards can still be killed; move
    /// candidates exclude both.
    /// </summary>
    List<CommunityCard> possibleKills;
    List<CommunityCard> possibleMoves;

    int stuffLeft = 2;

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
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected)
                {
                    possibleKills.Add(commCard);
                }
            }

            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected)
                {
                    possibleKills.Add(commCard);
                }
            }

            possibleMoves = new List<CommunityCard>();
            foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                {
                    possibleMoves.Add(commCard);
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    // A pick finishes the select action, queues the kill request behind it and
                    // removes the card from possibleKills. Clearing selectedCard stops the same
                    // pick from queuing a second request on the next call.
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        ((CommSelectAction)actions[0]).FinishSelection();
                        actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

                        possibleKills.Remove((CommunityCard)CardManager.instance.selectedCard);
                        CardManager.instance.selectedCard = null;
                    }
                }

                // The front action is updated on every call, including the call that just finished
                // its selection.
                actions[0].CustomUpdate();
            }

            else
            {
                // stuffLeft 2 runs the kill step, 1 the move step, and 0 finishes. It is
                // decremented before queuing, so an empty candidate list simply skips that step.
                if (stuffLeft == 2)
                {
                    stuffLeft--;

                    if (possibleKills.Count > 0)
                    {
                        actions.Add(new CommSelectAction(possibleKills, "KILL", false));
                    }
                }
                else if (stuffLeft == 1)
                {
                    stuffLeft--;

                    if (possibleMoves.Count > 0)
                    {
                        // The local posibleMoves holds the target rows 1 and 5, while the field
                        // possibleMoves holds the cards that may be dragged.
                        int[] posibleMoves = new int[] { 1, 5 };

                        actions.Add(new CommDragConsequence(possibleMoves, posibleMoves, false));
                    }
                }
                else if (stuffLeft == 0)
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
