/*
 * Runs a faction effect that works from the colors of up to three cards at the top of the deck.
 * Those cards and their colors are recorded on the first call. The effect then queues one draw
 * request per recorded card and offers a kill pick among board cards that share one of those
 * colors. Last, it drags the recorded cards to position 2. The size of that snapshot sets
 * stuffLeft.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Vengeance : FactionCard
{
    List<CommunityCard> drawnCards;
    List<CardColors> drawnColors;
    int stuffLeft = 5;
    public Vengeance()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
            drawnCards = new List<CommunityCard>();
            drawnColors = new List<CardColors>();
            // Stops early if the deck holds fewer than three cards.
            for(int i = 0; i < 3 && i < CardManager.instance.deckCards.Count; i++)
            {
                CommunityCard card = CardManager.instance.deckCards[i].GetComponent<CommunityCard>();
                drawnCards.Add(card);
                drawnColors.Add(card.properties.cardColor);
            }
            // Makes the number of draw steps equal the number of recorded cards. With 3 cards
            // stuffLeft starts at 5, giving three draws. With 1 card it starts at 3, giving one
            // draw. With none it starts at 2 and goes straight to the kill pick.
            stuffLeft = 2 + drawnCards.Count;
        }
        else if(actions.Count > 0)
        {
			// When a pick is made in the kill selection, the selection is closed and a
			// CardKillRequest for that card is appended behind it.
			if(actions[0].GetType() == typeof(CommSelectAction))
			{
				if(CardManager.instance.selectedCard != null)
				{
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction) actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
				CardManager.instance.selectedCard = null;
				}
			}
			actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            UIManager.instance.selectingCardBackground = false;
            if(stuffLeft > 0)
            {
                switch(stuffLeft)
                {
                    case 3:
                    case 4:
                    case 5:
                        actions.Add(new CommDrawRequestAction(3, "null"));
                        break;
                    case 2:
                        List<CommunityCard> validCards = new List<CommunityCard>();
                        for(int i = 1; i < 6; i++)
                        {
                            foreach(GameObject gm in CardManager.instance.cardsOnBoard[i])
                            {
                                CommunityCard theCard = gm.GetComponent<CommunityCard>();
                                // The recorded deck cards are left out. A board card qualifies if
                                // its color matches any recorded color; for example, with recorded
                                // colors red and blue, any unprotected red or blue card in rows 1
                                // to 5 can be picked.
                                if(!theCard.statusManager.allyProtected
                                    && !drawnCards.Contains(theCard)
                                    && drawnColors.Contains(theCard.properties.cardColor))
                                {
                                    validCards.Add(theCard);
                                }
                            }
                        }
                        if(validCards.Count > 0)
                        {
                            actions.Add(new CommSelectAction(validCards, "KILL", false));
                        }
                        break;
                    case 1:
                        int[] positions = {2};
                        actions.Add(new CommDragConsequence(drawnCards, positions, false));
                        break;
                }
                stuffLeft--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
