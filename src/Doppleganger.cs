/*
 * Faction card that, three times in a row, brings a card named "Inside Trader" to position 0. Each
 * round tries, in order, board rows 1 to 5 (first unprotected, unfrozen match), then deckCards
 * (drawn by ID), then afterlifeCards (revived); if none holds one, that round queues nothing. A
 * new round starts only once the actions queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class Doppleganger : FactionCard
{
    int cardsLeft = 3;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else if (actions.Count > 0) actions[0].CustomUpdate();
        else if (cardsLeft > 0)
        {
            cardsLeft--;
            List<CommunityCard> cardsToMove = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard comCard = go.GetComponent<CommunityCard>();
                    // The Count check keeps only the first match found across the rows.
                    if (comCard.properties.cardName == "Inside Trader" && !comCard.statusManager.allyProtected && !comCard.statusManager.frozen && cardsToMove.Count == 0) cardsToMove.Add(comCard);
                }
            }

            if (cardsToMove.Count > 0)
            {
                int[] aditionalPos = { 0 };
                actions.Add(new CommDragConsequence(cardsToMove, aditionalPos));
            }
            else
            {
                // An empty string marks that no match has been found yet, so a later match never
                // overwrites the first.
                string cardToDraw = string.Empty;
                foreach (GameObject go in CardManager.instance.deckCards)
                {
                    CommunityCard comCard = go.GetComponent<CommunityCard>();
                    if (comCard.properties.cardName == "Inside Trader" && cardToDraw == string.Empty) cardToDraw = comCard.cardID;
                }

                if (cardToDraw != string.Empty)
                {
                    actions.Add(new CommDrawRequestAction(0, cardToDraw));
                }
                else
                {
                    CommunityCard reviveCard = null;
                    foreach (GameObject go in CardManager.instance.afterlifeCards)
                    {
                        CommunityCard comCard = go.GetComponent<CommunityCard>();
                        if (comCard.properties.cardName == "Inside Trader" && reviveCard == null) reviveCard = comCard;
                    }

                    if(reviveCard != null)
                    {
                        // The round ends without an action when all three sources lack the card.
                        actions.Add(new CardReviveRequest(reviveCard, 0));
                    }
                }
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
