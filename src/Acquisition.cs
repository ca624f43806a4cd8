/*
 * Draws the first gray card found in the deck. Only when that card is "The Entrepreneur" or
 * "Executive Assistant" does it go on to place it, draw again and place the first plateau card.
 * Each call with no pending action performs the step named by actionsLeft, from 4 down to 1, and
 * then decrements it. Pending actions always run first, and at 0 the card finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Acquisition : FactionCard
{
    CommunityCard drawnCard;
    int actionsLeft = 4;
    public Acquisition()
    {
    }

    override
    public void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            
        }
        else if (actions.Count > 0)
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        } else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                if (actionsLeft == 4)
                {
                    // "null" is a sentinel meaning no gray card is in the deck, in which case
                    // nothing is drawn.
                    string Id = "null";
                    foreach (GameObject g1 in CardManager.instance.deckCards)
                    {
                        CommunityCard c1 = g1.GetComponent<CommunityCard>();
                        if (c1.properties.cardColor == CardColors.gray)
                        {
                            Id = c1.cardID;
                            if (c1.properties.cardName == "The Entrepreneur" || c1.properties.cardName == "Executive Assistant")
                            {
                                drawnCard = c1;
                            }
                            // The loop stops at the first gray card whether or not its name
                            // matches, so a matching card further down is never considered.
                            break;
                        }
                    }
                    if (Id != "null")
                    {
                        actions.Add(new CommDrawRequestAction(1, Id));
                    }

                }
                else if (drawnCard != null)
                {
                    // If drawnCard is null, the three later steps queue nothing but still count
                    // down, so the card finishes after four empty calls.
                    if (actionsLeft == 3)
                    {
                        List<CommunityCard> comList = new List<CommunityCard>();
                        comList.Add(drawnCard);
                        int[] startingPositions = { 0, 6 };
                        actions.Add(new CommDragConsequence(comList, startingPositions));
                    }
                    else if (actionsLeft == 2)
                    {
                        actions.Add(new CommDrawRequestAction(true, true));
                    } else if (actionsLeft == 1)
                    {
                        List<CommunityCard> comList = new List<CommunityCard>();
                        comList.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                        int[] startingPositions = { 2, 4 };
                        actions.Add(new CommDragConsequence(comList, startingPositions));
                    }
                }
                actionsLeft--;
            } else
            {
                FinishAllCardActions();
            }
        }

    }
}
