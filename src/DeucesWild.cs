/*
 * Moves up to three unfrozen, unprotected cards from board rows 1 to 5, one drag at a time, with
 * the player path in CustomUpdate and an AI path in CustomAIUpdate. The player path records each
 * candidate and its row at start. Before each drag it drops any card whose row has changed, so no
 * moved card is offered again. The AI path picks its three cards up front through CardManager
 * searches that share excepList. ReturnValue scores a similar choice so AIPlayerNew can keep the
 * best-valued faction card.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeucesWild : FactionCard
{
    private int movementsLeft = 3;
    List<CommunityCard> movableCards;
    /// <summary>
    /// The row of each candidate at start, compared against its current row to detect cards that
    /// have already moved.
    /// </summary>
    List<CardAndPosition> positions;

	public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            movableCards = new List<CommunityCard>();
            positions = new List<CardAndPosition>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = item.GetComponent<CommunityCard>();
                    if (card.statusManager.frozen == false && card.statusManager.allyProtected == false)
                    {
                        movableCards.Add(card);
                        CardAndPosition cardAndPos = new CardAndPosition(card, i);
                        positions.Add(cardAndPos);

                    }
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                
                actions[0].CustomUpdate();
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();
                if (movementsLeft > 0)
                {
                    List<CommunityCard> toRemove = new List<CommunityCard>();
                    foreach (CardAndPosition item in positions)
                    {
                        // A card moved by an earlier drag, or by anything else, no longer matches
                        // its recorded row and is removed from movableCards.
                        if (CardManager.instance.FindCurrentPosition(item.card) != item.position)
                        {
                            toRemove.Add(item.card);
                        }
                    }

                    foreach (CommunityCard item in toRemove)
                    {
                        if (movableCards.Contains(item))
                        {
                            movableCards.Remove(item);
                        }

                    }
                    if (movableCards.Count > 0)
                    {
                        // The first drag is built with 2 and the two after it with 1. This matches
                        // the AI path, which moves its first card up to two rows and the others
                        // one row.
                        if (movementsLeft == 3)
                        {
                            actions.Add(new CommDragConsequence(movableCards, 2, true, true, false));
                        }
                        else
                        {
                            actions.Add(new CommDragConsequence(movableCards, 1, true, true, false));

                        }

                    }
                    // Decrements even when nothing was movable, so there are always three drag
                    // steps before the finishing call.
                    movementsLeft--;
                }
                else
                {
                    FinishAllCardActions();

                }
            }
        }
    }

    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // excepList is reset before the searches, and each chosen card is added to it; the
            // same list is shared across all the searches below.
            CardManager.instance.excepList = new List<CommunityCard>();


            CommunityCard bestThree = null;

            bestThree = CardManager.instance.GetMostValueCardInRangeMove(1, 2);

            // First move: the best card in rows 1 to 2 if its value is positive; otherwise rows 3,
            // then rows 4 to 5, with no value check.
            if (bestThree != null && bestThree.properties.value > 0)
            {
                int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                // The offset is the clamped target minus the current row: a card on row 5 gets
                // clamp(7, 0, 6) - 5 = 1, and one on row 2 gets 2.
                actions.Add(new AINewCommMove(bestThree, -1, Mathf.Clamp(targetPos + 2, 0, 6) - targetPos));
                CardManager.instance.excepList.Add(bestThree);
            }
            else
            {
                bestThree = CardManager.instance.GetMostValueCardInRangeMove(3, 3);
                if (bestThree != null)
                {
                    int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                    actions.Add(new AINewCommMove(bestThree, -1, Mathf.Clamp(targetPos + 2, 0, 6) - targetPos));
                    CardManager.instance.excepList.Add(bestThree);
                }
                else
                {
                    bestThree = CardManager.instance.GetMostValueCardInRangeMove(4, 5);
                    if (bestThree != null)
                    {
                        int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                        actions.Add(new AINewCommMove(bestThree, -1, Mathf.Clamp(targetPos + 2, 0, 6) - targetPos));
                        CardManager.instance.excepList.Add(bestThree);
                    }
                }
            }


            // Two more one-row moves, each preferring a positive-value card in rows 2 to 3 and
            // falling back to rows 1 to 5.
            for (int i = 0; i < 2; i++)
            {
                bestThree = CardManager.instance.GetMostValueCardInRangeMove(2, 3);

                if (bestThree != null && bestThree.properties.value > 0)
                {
                    int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                    actions.Add(new AINewCommMove(bestThree, -1, Mathf.Clamp(targetPos + 1, 0, 6) - targetPos));
                    CardManager.instance.excepList.Add(bestThree);
                }
                else
                {
                    bestThree = CardManager.instance.GetMostValueCardInRangeMove(1, 5);
                    if (bestThree != null)
                    {
                        int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                        actions.Add(new AINewCommMove(bestThree, -1, Mathf.Clamp(targetPos + 1, 0, 6) - targetPos));
                        CardManager.instance.excepList.Add(bestThree);
                    }
                }
            }
        }
        


        // Runs on the same call as the setup, unlike the player path. Any call that finds the
        // queue empty removes the card from pendingFactionCards.
        if (actions.Count > 0)
        {

            actions[0].CustomUpdate();

        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    /// <summary>
    /// Sums CalculateMoveDifferenceValue over a first move from rows 1 to 2 and two moves from rows
    /// 2 to 3, each with a rows 1 to 5 fallback. Every move is scored as two rows ahead, and no
    /// value check applies. excepList is neither reset nor extended here.
    /// </summary>
    public override void ReturnValue()
    {
        int valueCalculation = 0;
        CommunityCard bestThree = null;

        bestThree = CardManager.instance.GetMostValueCardInRangeMove(1, 2);

        if (bestThree != null)
        {
            int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
            valueCalculation += AIPlayerNew.instance.CalculateMoveDifferenceValue(targetPos, targetPos + 2, bestThree.properties.value);

        }
        else
        {
           
            bestThree = CardManager.instance.GetMostValueCardInRangeMove(1, 5);
            if (bestThree != null)
            {
                int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                valueCalculation += AIPlayerNew.instance.CalculateMoveDifferenceValue(targetPos, targetPos + 2, bestThree.properties.value);

            }
        }


        for (int i = 0; i < 2; i++)
        {
            bestThree = CardManager.instance.GetMostValueCardInRangeMove(2, 3);

            if (bestThree != null)
            {
                int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                valueCalculation += AIPlayerNew.instance.CalculateMoveDifferenceValue(targetPos, targetPos + 2, bestThree.properties.value);
            }
            else
            {
                bestThree = CardManager.instance.GetMostValueCardInRangeMove(1, 5);
                if (bestThree != null)
                {
                    int targetPos = CardManager.instance.GetCardPosition(bestThree.gameObject);
                    valueCalculation += AIPlayerNew.instance.CalculateMoveDifferenceValue(targetPos, targetPos + 2, bestThree.properties.value);
                }
            }
        }

        // Only a strictly greater total replaces the current best, so a tie keeps the card already
        // stored.
        if (valueCalculation > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = valueCalculation;
        }
    }
}
