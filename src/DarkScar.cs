/*
 * Applies three steps in order: two kill selections over unprotected cards in board rows 1 to 5,
 * then a drag of one unfrozen, unprotected card from row 3 to row 1. stuffLeft counts the steps
 * down, and each empty-queue call queues the next step. A confirmed selection becomes a
 * CardKillRequest for the chosen card's ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class DarkScar : FactionCard 
{
    private int stuffLeft = 3;

	public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof (CommSelectAction) && CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction) actions[0]).FinishSelection();
                    
                    // The kill request is queued behind the current front action, so the select
                    // action is processed before it.
                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;
                }
              
                actions[0].CustomUpdate();
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();
                // Covers stuffLeft 3 and 2. The counter drops even when no candidate exists, so an
                // empty board skips that kill rather than waiting for one.
                if (stuffLeft > 1)
                {
                    List<CommunityCard> possibleCards = new List<CommunityCard>();
                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard em = item.GetComponent<CommunityCard>();
                            if (!em.statusManager.allyProtected)
                            {
                                possibleCards.Add(em);
                            }
                        }
                    }
                    if (possibleCards.Count > 0)
                    {
                        
                        actions.Add(new CommSelectAction(possibleCards, "KILL", false));
                    }
                    stuffLeft--;

                }
                else if(stuffLeft == 1)
                {
                    List<CommunityCard> possibleCards = new List<CommunityCard>();

                    foreach (GameObject item in CardManager.instance.cardsOnBoard[3])
                    {
                        CommunityCard em = item.GetComponent<CommunityCard>();
                        if (!em.statusManager.allyProtected && !em.statusManager.frozen)
                        {
                            possibleCards.Add(em);
                        }
                    }
                    if (possibleCards.Count > 0)
                    {
                        // Row 1 is the only destination offered.
                        int[] destinations = { 1 };
                        actions.Add(new CommDragConsequence(possibleCards, destinations, false));
                        
                    }
                    stuffLeft--;
                }
                else if (stuffLeft == 0)
                {
                    // stuffLeft reaches 0 after the drag step, so the card finishes on the
                    // following empty-queue call.
                    FinishAllCardActions();
                }
                
            }
        }
    }
}
