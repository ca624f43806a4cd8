/*
 * Runs a faction effect that draws a card, recolors cards in rows 4 and 5, then drags cards of the
 * drawn color, as a state machine called once per update. On the first call the color of
 * deckCards[0] is stored in drawnColor. Once the queue is empty, stuffLeft picks the next step.
 * Two of the steps keep the counter unchanged while they still find work, so they repeat until a
 * pass finds nothing. alteredCards limits each card to one recolor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Trenchcoat : FactionCard
{
    /// <summary>
    /// Read from deckCards[0] on the first call, before the draw request is queued. The final drag
    /// step matches against it.
    /// </summary>
    CardColors drawnColor;
    /// <summary>
    /// Holds each card already given a ChangeColorRequest, so the repeating recolor step moves on
    /// to a different card.
    /// </summary>
    List<CommunityCard> alteredCards;
    int stuffLeft = 3;
    public Trenchcoat()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
            // Reads deckCards[0] with no count check, so the deck must hold at least one card when
            // the effect starts.
            drawnColor = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor;
            alteredCards = new List<CommunityCard>();
        }
        else if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            // The selection background flag is turned off before each step is queued.
            UIManager.instance.selectingCardBackground = false;
            if(stuffLeft > 0)
            {
                switch(stuffLeft)
                {
                    case 3:
                        actions.Add(new CommDrawRequestAction(1, "null"));
                        stuffLeft--;
                        break;
                    // stuffLeft is not decremented when a card is found. This step therefore runs
                    // again after each recolor and ends only when a pass finds no card left.
                    case 2:
                        //FIND SELECTABLE CARD
                        CommunityCard selectedCard = null;
                        if(selectedCard == null)
                        {
                            // Row 4 is searched before row 5, and only the first match is taken. A
                            // qualifying card is not ally-protected, not black and not yet
                            // altered.
                            foreach(GameObject gm in CardManager.instance.cardsOnBoard[4])
                            {
                                CommunityCard card = gm.GetComponent<CommunityCard>();
                                if(!card.statusManager.allyProtected
                                    && card.properties.cardColor != CardColors.black 
                                    && !alteredCards.Contains(card))
                                {
                                    selectedCard = card;
                                    break;
                                }
                            }
                        }

                        if(selectedCard == null)
                        {
                            foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                            {
                                CommunityCard card = gm.GetComponent<CommunityCard>();
                                if(!card.statusManager.allyProtected
                                    && card.properties.cardColor != CardColors.black
                                    && !alteredCards.Contains(card))
                                {
                                    selectedCard = card;
                                    break;
                                }
                            }
                        }

                        if(selectedCard != null)
                        {
                            // Random.Range with int bounds excludes the upper bound, so the values
                            // run from 0 to 7. Rolls that equal the card's current color are
                            // rerolled. For a card whose color casts to 3, each roll of 3 is drawn
                            // again.
                            CardColors chosenColor = (CardColors)UnityEngine.Random.Range(0, 8);
                            while(chosenColor == selectedCard.properties.cardColor)
                            {
                                chosenColor = (CardColors) UnityEngine.Random.Range(0, 8);
                            }
                            actions.Add(new ChangeColorRequest(chosenColor, selectedCard, this));
                            alteredCards.Add(selectedCard);
                        }
                        else
                        {
                            stuffLeft -= 1;
                        }
                        break;
                    // Like the recolor step, this step keeps stuffLeft at 1 while matching cards
                    // remain, so it repeats after each drag.
                    case 1:
                        List<CommunityCard> validDragCards = new List<CommunityCard>();
                        for(int i = 4; i < 6; i++)
                        {
                            foreach(GameObject gm in CardManager.instance.cardsOnBoard[i])
                            {
                                CommunityCard card = gm.GetComponent<CommunityCard>();
                                // Only color is checked here. Frozen and protected cards are not
                                // filtered out, unlike in the recolor step.
                                if(card.properties.cardColor == drawnColor)
                                {
                                    validDragCards.Add(card);
                                }
                            }
                        }
                        if(validDragCards.Count > 0)
                        {
                            int[] postionsToMove = {2};
                            actions.Add(new CommDragConsequence(validDragCards, postionsToMove, false));
                        }
                        else
                        {
                            stuffLeft -= 1;
                        }
                        break;
                }   
            }
            else
            {
                // Reached once both the recolor and drag steps have had a pass that found nothing.
                FinishAllCardActions();
            }
        }
    }
}
