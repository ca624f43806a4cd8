/*
 * Drags cards toward fixed targets in three steps, then finishes. Unfrozen, unprotected cards in
 * row 1 get one drag with movements {3}. The qualifying cards in row 4 then get two separate drags
 * with movements {0}, since the second branch runs for movesLeft 2 and again for 1. Each step runs
 * only when the actions queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PhantomMoon : FactionCard
{
    /// <summary>
    /// A value of 3 runs the row 1 step; 2 and 1 each run the row 4 step; 0 finishes.
    /// </summary>
    private int movesLeft = 3;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
        }
        else
        {

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
            else
            {
                //CUSTOM METHOD------------------------------------------------
                if (movesLeft > 2)
                {
                    movesLeft--;
                    List<CommunityCard> tempCards = new List<CommunityCard>();
                    foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[1])
                    {
                        CommunityCard card = objetoActual.GetComponent<CommunityCard>();
                        if (!card.statusManager.frozen && !card.statusManager.allyProtected)
                        {
                            tempCards.Add(card);
                        }
                    }
                    // With no qualifying card, the step queues nothing but still uses up its
                    // count.
                    if(tempCards.Count>0)
                    {
                        int[] movements = { 3 };
                        var commConseq = new CommDragConsequence(tempCards, movements);
                        actions.Add(commConseq);
                    }
                }
                else if(movesLeft>0)
                {
                    List<CommunityCard> tempCards2 = new List<CommunityCard>();
                    movesLeft--;
                    foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[4])
                    {
                        CommunityCard card = objetoActual.GetComponent<CommunityCard>();
                        if (!card.statusManager.frozen && !card.statusManager.allyProtected)
                        {
                            tempCards2.Add(card);
                        }
                    }
                    // Row 4 is rescanned on each of its two steps, so a card dragged away by the
                    // first step is not offered again.
                    if(tempCards2.Count>0)
                    {
                        int[] movements = {0};
                        var commConseq = new CommDragConsequence(tempCards2, movements);
                        actions.Add(commConseq);
                    }
                }
                else if(movesLeft ==0)
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
