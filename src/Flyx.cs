/*
 * Collects the unfrozen, unprotected cards in row 3, then alternates drags: one to row 2 with the
 * flag true, then one to row 4 with the flag false. Before each drag the list is filtered so only
 * cards still at position 3 and still free remain. The card ends when candidates run out or
 * skippedAction is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flyx : FactionCard
{
    private List<CommunityCard> possibleMoves;
    private bool movingOpponent;
    public Flyx()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            possibleMoves = new List<CommunityCard>();
            foreach (GameObject cardGObject in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard card = cardGObject.GetComponent<CommunityCard>();
                if (!card.statusManager.frozen && !card.statusManager.allyProtected)
                {
                    possibleMoves.Add(card);
                }
            }
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (!movingOpponent)
            {
                RemoveMovedCards();
                // The drag to row 2 needs more than one candidate, while the drag to row 4 needs
                // just one. Example: a single free card in row 3 ends the card at once.
                if (possibleMoves.Count > 1 && !skippedAction)
                {
                    // The toggle sends the next empty queue to the other branch. After a drag to
                    // row 4 the cycle returns to row 2 while at least two candidates remain.
                    movingOpponent = true;
                    actions.Add(new CommDragConsequence(possibleMoves, new int[] { 2 }, true));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
            else
            {
                RemoveMovedCards();
                if (possibleMoves.Count > 0 && !skippedAction)
                {
                    movingOpponent = false;
                    actions.Add(new CommDragConsequence(possibleMoves, new int[] { 4 }, false));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }

    /// <summary>
    /// Drops cards that have left position 3 or have since become protected or frozen. A second
    /// list is used because possibleMoves cannot change while foreach walks it.
    /// </summary>
    void RemoveMovedCards()
    {
        List<CommunityCard> toRemove = new List<CommunityCard>();
        foreach (CommunityCard card in possibleMoves)
        {
            int cardPosition = CardManager.instance.FindCurrentPosition(card);
            if (cardPosition != 3 ||
               card.statusManager.allyProtected || card.statusManager.frozen)
            {
                toRemove.Add(card);
            }
        }
        foreach (CommunityCard cRemove in toRemove)
        {
            possibleMoves.Remove(cRemove);
        }
    }
}
