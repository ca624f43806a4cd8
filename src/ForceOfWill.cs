/*
 * Notes the value of the top deck card, then queues one draw request with argument 2. Next it lets
 * the player pick an unprotected row-4 card whose value is below that number, and the pick becomes
 * a kill request. stuffLeft counts 2 down to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ForceOfWill : FactionCard
{
    private int stuffLeft = 2;
    private int drawnCardValue;
    private bool addFirstDraw = true;
    public ForceOfWill()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            // Read on the first update, before the draw is queued, so it is the value of the card
            // on top at that moment.
            drawnCardValue = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.value;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) &&
                CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                CommSelectAction action = (CommSelectAction)actions[0];
                action.FinishSelection();
                // Queued behind the select action, so the kill follows once the selection is done.
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }
            actions[0].CustomUpdate();
        }
        else if (stuffLeft == 2)
        {
            stuffLeft--;
            actions.Add(new CommDrawRequestAction(2, "null"));
        }
        else if (stuffLeft == 1)
        {
            stuffLeft--;
            List<CommunityCard> possibleCards = new List<CommunityCard>();
            foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard card = cardGO.GetComponent<CommunityCard>();
                if (!card.statusManager.allyProtected)
                {
                    // Strictly less. Example: with drawnCardValue 6, a card of value 5 qualifies
                    // but one of value 6 does not.
                    if (card.properties.value < drawnCardValue)
                    {
                        possibleCards.Add(card);
                    }
                }
            }
            // If nothing qualifies, stuffLeft is already 0 and the next update finishes the card.
            if (possibleCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleCards, "KILL", false));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
