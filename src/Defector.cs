/*
 * Runs an eight-step sequence counted down by stuffLeft. It draws a card and drags the front
 * plateau card to row 2 or 4, and does this twice. If a black card was among the top two deck
 * cards, it adds a third draw dragged to row 0 or 6. If a blue one was, it sends a card from row 2
 * to row 4, chosen through a shuffle when several qualify. Card colors are read once at start,
 * before any draw. A running CardShuffleAction's card list is copied into shuffledCards so the
 * last step can use its first card.
 */
using System.Collections.Generic;
using UnityEngine;

public class Defector : FactionCard 
{
    private int stuffLeft = 8;
    CommunityCard drawnCard;
    List<CardColors> colorsDrawn;
    List<CommunityCard> shuffledCards;
	public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            // deckCards must hold at least two entries when the card starts, since both are read
            // here.
            drawnCard =  CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            colorsDrawn = new List<CardColors>();
            colorsDrawn.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor);
            colorsDrawn.Add(CardManager.instance.deckCards[1].GetComponent<CommunityCard>().properties.cardColor);
            shuffledCards = new List<CommunityCard>();
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CardShuffleAction))
                {
                    CardShuffleAction c = (CardShuffleAction)actions[0];
                    // The list is copied on the call where the shuffle is in process and
                    // processTicks equals 245.
                    if (c.inProcess && c.processTicks == 245)
                    {
                        shuffledCards = new List<CommunityCard>(c.cardList);

                    }
                }

                if (actions.Count > 0)
                { 
                    actions[0].CustomUpdate();

                }
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();
                if (stuffLeft > 0)
                {
                    switch(stuffLeft)
                    {
                        case 8:
                            actions.Add(new CommDrawRequestAction(true, true, "null"));
                            break;

                        case 7:
                            List<CommunityCard> possibleCards = new List<CommunityCard>();
                            // plateauCards[0] is read when this step is queued, after the draw
                            // queued at step 8 has left the queue.
                            possibleCards.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                            int[] destinations = { 2, 4 };
                            actions.Add(new CommDragConsequence(possibleCards, destinations, false));
                            break;

                        case 6:
                            actions.Add(new CommDrawRequestAction(true, true, "null"));

                            break;
                        case 5:
                            possibleCards = new List<CommunityCard>();
                            possibleCards.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                            destinations = new int[] { 2, 4 };
                            actions.Add(new CommDragConsequence(possibleCards, destinations, false));
                            break;

                        case 4:
                            // Steps 4 and 3 test the same colorsDrawn, so the draw and its drag
                            // are either both queued or both skipped.
                            if (colorsDrawn.Contains(CardColors.black))
                            {
                                actions.Add(new CommDrawRequestAction(true, true, "null"));
                            }
                            break;
                        case 3:
                            if (colorsDrawn.Contains(CardColors.black))
                            {
                                possibleCards = new List<CommunityCard>();
                                possibleCards.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                                destinations = new int[] { 0, 6 };
                                actions.Add(new CommDragConsequence(possibleCards, destinations, false));
                            }
                            break;

                        case 2:
                            if (colorsDrawn.Contains(CardColors.blue))
                            {
                                List<CommunityCard> possibleDeaths = new List<CommunityCard>();
                                foreach (GameObject item in CardManager.instance.cardsOnBoard[2])
                                {
                                    CommunityCard card = item.GetComponent<CommunityCard>();
                                    if (card.statusManager.frozen == false && card.statusManager.allyProtected == false)
                                    {
                                        possibleDeaths.Add(card);
                                    }
                                }
                                // Several eligible cards go to a shuffle that picks 2, and step 1
                                // then drags the first of them. A single card is dragged right
                                // away, and the extra decrement skips step 1. Example: stuffLeft 2
                                // with one card becomes 1 here and 0 below, so the next
                                // empty-queue call finishes.
                                if (possibleDeaths.Count > 1)
                                {
                                    List<string> stringCards = new List<string>();
                                    foreach (CommunityCard item in possibleDeaths)
                                    {
                                        stringCards.Add(item.cardID);
                                    }
                                    actions.Add(new CardShuffleRequest(stringCards, 2));
                                }
                                else if (possibleDeaths.Count > 0)
                                {
                                    stuffLeft--;
                                    destinations = new int[] { 4 };
                                    actions.Add(new CommDragConsequence(possibleDeaths, destinations, false));
                                }
                                else
                                {
                                    // With no eligible card, the same double decrement skips step
                                    // 1.
                                    stuffLeft--;
                                }
                                

                            }
                            break;
                        case 1:
                            // shuffledCards starts empty, so this step needs a shuffle to have
                            // captured at least two cards.
                            if (colorsDrawn.Contains(CardColors.blue) && shuffledCards != null && shuffledCards.Count > 1)
                            {
                                List<CommunityCard> deathss = new List<CommunityCard>();
                                deathss.Add(shuffledCards[0]);
                                destinations = new int[] { 4 };
                                actions.Add(new CommDragConsequence(deathss, destinations, false));
                            }
                            break;
                    }
                    // Applies to every step, including those whose condition queued nothing, so
                    // each skipped step passes in one call.
                    stuffLeft--;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
