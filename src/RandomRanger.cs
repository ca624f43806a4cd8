/*
 * Draws one card from the community deck and kills every unlocked card in rows 4 and 5 that shares
 * its color or value, then kills the drawn card itself. The candidates and the drawn card are
 * captured on the first tick. Each later idle tick does one step: the draw, one candidate check,
 * or the final kill.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomRanger : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;
    private CommunityCard drawnCard;
    private bool addFirstDraw = true;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;

            possibleKills = new List<CommunityCard>();
            foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard cc = card.GetComponent<CommunityCard>();
                if (!cc.properties.isLocked)
                {
                    possibleKills.Add(cc);
                }
            }
            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard cc = card.GetComponent<CommunityCard>();
                if (!cc.properties.isLocked)
                {
                    possibleKills.Add(cc);
                }
            }

            // The drawn card is read from the top of the deck before the draw request is queued,
            // and all later checks compare against this card.
            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
                return;
            }

            //Extracts a card from the remaining community deck
            if(addFirstDraw)
            {
                addFirstDraw = false;
                actions.Add(new CommDrawRequestAction(3, "null"));
                return;
            }

            //This section will check if the drawn card corresponds to a value/suit of any card within the possible kills.
            if(possibleKills.Count > 0)
            {
                //For each card in possible kills, it checks value and suits
                CommunityCard cardToCheck = possibleKills[0];
                // Candidates are used front first, one per idle tick, so each queued kill runs
                // before the next check.
                possibleKills.Remove(cardToCheck);

                // Example: a drawn card of value 7 kills any candidate of value 7 whatever its
                // color, and any candidate of the drawn card's color whatever its value.
                if (cardToCheck.properties.cardColor == drawnCard.properties.cardColor || cardToCheck.properties.value == drawnCard.properties.value)
                {
                    actions.Add(new CardKillRequest(cardToCheck.cardID));
                }
                return;
            }
            else if(drawnCard != null)
            {
                //kills the last drawn card
                actions.Add(new CardKillRequest(drawnCard.cardID));
                // Clearing drawnCard makes the next idle tick reach FinishAllCardActions.
                drawnCard = null;
                return;
            }
            
            //final condition.
            FinishAllCardActions();
        }
    }
}
