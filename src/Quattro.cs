/*
 * Lets up to four community cards from rows 1–5 be dragged, one drag per idle tick, offering only
 * cards that were unfrozen and not ally-protected on the first tick. The starting row of each
 * candidate is recorded. Before each drag, any card no longer in that row is dropped from the
 * candidates, so each card can be moved at most once. It finishes when the four moves are spent or
 * no candidate remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quattro : FactionCard
{
    private int movementsLeft = 4;
    private List<CommunityCard> movableCards;
    /// <summary>
    /// Starting row of each candidate paired with its card; filled on the first tick and never
    /// updated.
    /// </summary>
    private List<CardAndPosition> positions;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            movableCards = new List<CommunityCard>();

            positions = new List<CardAndPosition>();

            for(int i = 1; i < 6; ++i)
            {
                foreach(GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if (!cc.statusManager.frozen && !cc.statusManager.allyProtected) 
                    {
                        movableCards.Add(cc);
                        CardAndPosition cp = new CardAndPosition(cc, i);
                        positions.Add(cp);
                    }
                }
            }
        }
        else
        {
            if (actions.Count == 0)
            {
                CardManager.instance.DisableAllCardParticles();

                if (movementsLeft > 0 && movableCards.Count > 0)
                {
                    List<CommunityCard> cardRemove = new List<CommunityCard>();

                    foreach(CardAndPosition cp in positions)
                    {
                        // A card whose current row differs from its recorded row has already been
                        // moved.
                        int cardCurrentPosition = CardManager.instance.FindCurrentPosition(cp.card);
                        if (cardCurrentPosition != cp.position) 
                        {
                            cardRemove.Add(cp.card);
                        }
                    }

                    foreach(CommunityCard r in cardRemove)
                    {
                        if (movableCards.Contains(r)) 
                        {
                            movableCards.Remove(r);
                        }
                    }
                    
                    // If every candidate has already moved, nothing is queued, and the next idle
                    // tick fails the outer check and finishes.
                    if (movableCards.Count > 0)
                    {
                        movementsLeft--;
                        actions.Add(new CommDragConsequence(movableCards, 1, true, true, false));
                    }
                }
                else
                {
                    FinishAllCardActions();
                }
            }
            else
            {
                actions[0].CustomUpdate();
            }
        }
    }
    
}
