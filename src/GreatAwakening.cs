/*
 * Notes the color of the top deck card on the first update and gathers the free cards of that
 * color in rows 1, 2, 4 and 5. After one draw request with argument 2, it keeps offering a drag of
 * those cards to row 3. movedPoints sums the values of the gathered cards already there, and only
 * cards that keep that sum at 18 or below are offered. The card ends when no candidate fits or
 * skippedAction is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreatAwakening : FactionCard
{
    private CardColors drawnColor;
    private int stuffLeft = 2;
    private int movedPoints = 0;
    private CommunityCard drawnCard;
    private List<CommunityCard> cardsOfTheColor;
    public GreatAwakening()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            drawnColor = drawnCard.properties.cardColor;
            cardsOfTheColor = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach(GameObject cardGO in CardManager.instance.cardsOnBoard[i])
                {
                    // Row 3 is skipped because it is the drag target.
                    if (i != 3)
                    {
                        CommunityCard card = cardGO.GetComponent<CommunityCard>();
                        if (!card.statusManager.allyProtected && !card.statusManager.frozen
                            && card.properties.cardColor == drawnColor)
                        {
                            cardsOfTheColor.Add(card);
                        }
                    }
                }
            }
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if (stuffLeft > 1)
        {
            // Runs once (2 → 1), giving a single draw request.
            stuffLeft--;
            actions.Add(new CommDrawRequestAction(2, "null"));
        }
        else if (stuffLeft == 1)
        {
            // stuffLeft is not lowered when a drag is queued, so this branch reruns after each
            // drag.
            List<CommunityCard> cardsToRemove = new List<CommunityCard>();
            foreach (CommunityCard card in cardsOfTheColor)
            {
                if (CardManager.instance.FindCurrentPosition(card) == 3)
                {
                    cardsToRemove.Add(card);
                    // movedPoints accumulates across reruns. Each counted card also leaves the
                    // list, so its value is added only once.
                    movedPoints += card.properties.value;
                }
            }
            foreach (CommunityCard card in cardsToRemove)
            {
                cardsOfTheColor.Remove(card);
            }
            cardsToRemove.Clear();

            foreach(CommunityCard card in cardsOfTheColor)
            {
                // Strictly above 18 is dropped. Example: 7 and 6 already moved give 13, so a
                // candidate of 5 stays (18) but one of 6 goes (19).
                if(movedPoints + card.properties.value > 18)
                {
                    cardsToRemove.Add(card);
                }
            }
            foreach (CommunityCard card in cardsToRemove)
            {
                cardsOfTheColor.Remove(card);
            }

            if (cardsOfTheColor.Count > 0 && !skippedAction)
            {
                actions.Add(new CommDragConsequence(cardsOfTheColor, new int[] { 3 }, true));
            }
            else
            {
                // Lowering to 0 sends the next update to FinishAllCardActions.
                stuffLeft--;
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
