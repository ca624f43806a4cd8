/*
 * Draws according to the top deck card and, when that card is brown, also moves one unfrozen,
 * unprotected card from board row 5. The color is checked on the first call and the value on the
 * next empty-queue call, both before the draw happens. The move, if any, follows the draw, and
 * then the card finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deliverance : FactionCard
{
    private int drawsLeft = 1;
    private int movesLeft = 0;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor == CardColors.brown)
            {
                movesLeft = 1;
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
                if (drawsLeft > 0)
                {
                    drawsLeft--;

                    CommunityCard comm = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
                    int v = comm.properties.value;
                    
                    // Zero counts as non-negative and gets the request built with 1; a negative
                    // value gets the one built with 5.
                    if (v >= 0)
                    {
                        actions.Add(new CommDrawRequestAction(1,"null"));
                    }
                    else
                    {
                        actions.Add(new CommDrawRequestAction(5,"null"));
                    }
                    
                    
                }
                else if(movesLeft > 0)
                {
                    movesLeft--;
                    // A new int array holds 0, so row 0 is the only destination.
                    int[] possibleDestinations = new int[1];
                    List<CommunityCard> dude = new List<CommunityCard>();
                    foreach (GameObject item in CardManager.instance.cardsOnBoard[5])
                    {
                        CommunityCard communityCard = item.GetComponent<CommunityCard>();
                        if (communityCard.statusManager.frozen == false && communityCard.statusManager.allyProtected == false)
                        {
                            dude.Add(communityCard);
                        }
                    }
                    // With no eligible card the move is dropped, and the next call finishes.
                    if (dude.Count > 0)
                    {
                        
                        actions.Add(new CommDragConsequence(dude, possibleDestinations, false));
                    }
                    
                }
                else
                {
                    FinishAllCardActions();
                }

            }
        }
    }
}
