/*
 * Offers up to four kill selections, one per idle pass, among unprotected cards on board positions
 * 1 to 5 whose current value differs from their starting value. A pick appends a kill request
 * behind the select action and clears the selection. The loop also ends as soon as the inherited
 * skippedAction flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hollowfall : FactionCard
{
    int actionsLeft = 4;

    public Hollowfall() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }

            // The count is checked again before indexing, so an empty queue is never indexed here.
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            if (actionsLeft > 0 && !skippedAction)
            {
                actionsLeft--;

                List<CommunityCard> posCards = new List<CommunityCard>();
                for (int val = 1; val < 6; val++)
                {
                    foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                    {
                        CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                        // A card whose value changed and then returned to its starting value is
                        // not a candidate.
                        if (!ccard.statusManager.allyProtected && ccard.properties.value != ccard.properties.startingValue)
                        {
                            posCards.Add(ccard);
                        }
                    }
                }

                // With no candidates a step is still used up, so four empty passes finish the
                // card.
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
