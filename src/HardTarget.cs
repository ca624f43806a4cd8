/*
 * Runs a faction card's steps through the shared action queue, queuing one step whenever the queue
 * is empty. The first call records the top deck card with its value and color. The next step
 * queues a draw; the one after offers a kill selection over board positions 1 to 5 among
 * unprotected cards that share that color or value, excluding the recorded card itself. A pick
 * appends a kill request for the selected card behind the select action and clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class HardTarget : FactionCard
{
    CommunityCard drawnCard;
    CardColors drawnColor;
    int drawnValue;

    int stuffLeft = 2;

    public HardTarget() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            drawnValue = drawnCard.properties.value;
            drawnColor = drawnCard.properties.cardColor;
        }
        else if (actions.Count > 0)
        {
            // A pick is acted on only while the head action is a select; the kill request goes to
            // the back of the queue, so it runs after the select action.
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }

            actions[0].CustomUpdate();
        }
        else
        {
            if (stuffLeft == 2)
            {
                stuffLeft--;
                actions.Add(new CommDrawRequestAction(2, "null"));
            }
            else if (stuffLeft == 1)
            {
                stuffLeft--;

                List<CommunityCard> posCards = new List<CommunityCard>();
                // val runs from 1 to 5 inclusive, so cards at positions 0 and 6 are never
                // candidates.
                for (int val = 1; val < 6; val++)
                {
                    foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                    {
                        CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                        if (!ccard.statusManager.allyProtected)
                        {
                            if (ccard.properties.cardColor == drawnColor || ccard.properties.value == drawnValue)
                            {
                                if (ccard != drawnCard)
                                {
                                    posCards.Add(ccard);
                                }
                            }
                        }
                    }
                }

                // With no candidates nothing is queued, and the next idle pass finishes because
                // stuffLeft is already 0.
                if (posCards.Count > 0)
                {
                    actions.Add(new CommSelectAction(posCards, "KILL", true));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
