/*
 * Records the top four deck cards, then queues four draw requests, one per update with an empty
 * queue. It then spends four more steps, each counting where those recorded cards now sit and
 * possibly queueing a drag of every plateau card to row 2, row 4 or both. actionsLeft counts 8
 * down to 0 and then ends the card.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EpicFlood : FactionCard
{
    private int actionsLeft = 8;
    private List<CommunityCard> cardsDrawn;
    public EpicFlood()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            cardsDrawn = new List<CommunityCard>();
            // Reads deckCards 0 to 3 before any draw is queued, so the deck needs at least four
            // cards at this point.
            for (int i = 0; i < 4; i++)
            {
                cardsDrawn.Add(CardManager.instance.deckCards[i].GetComponent<CommunityCard>());
            }
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if (actionsLeft > 4)
        {
            // Covers actionsLeft 8 to 5, giving four draw requests in a row.
            actionsLeft--;
            actions.Add(new CommDrawRequestAction(true, true, "null"));
        }
        else if (actionsLeft > 0)
        {
            actionsLeft--;
            int countMine = 0;
            int countOpp = 0;
            foreach(CommunityCard card in cardsDrawn)
            {
                int cardPosition = CardManager.instance.FindCurrentPosition(card);
                // Only positions 0 to 6 count. Below 3 goes to countMine and above 3 to countOpp,
                // while position 3 adds to neither.
                if (cardPosition >= 0 && cardPosition <= 6)
                {
                    if (cardPosition < 3)
                    {
                        countMine++;
                    }
                    else if (cardPosition > 3)
                    {
                        countOpp++;
                    }
                }
            }

            List<CommunityCard> allCards = new List<CommunityCard>();
            foreach (GameObject cardGObject in CardManager.instance.plateauCards)
            {
                CommunityCard card = cardGObject.GetComponent<CommunityCard>();
                allCards.Add(card);
            }

            if (allCards.Count > 0)
            {
                Debug.Log("cardsMine: " + countMine + " // cardsOpp: " + countOpp);
                // Example: with countMine 1 and countOpp 3 only row 2 is a target. With 2 and 2
                // nothing is queued, and the step is still used up.
                if (countMine < 2 && countOpp < 2)
                {
                    actions.Add(new CommDragConsequence(allCards, new int[] { 2, 4 }, false));
                }
                else if (countMine < 2)
                {
                    actions.Add(new CommDragConsequence(allCards, new int[] { 2 }, false));
                }
                else if (countOpp < 2)
                {
                    actions.Add(new CommDragConsequence(allCards, new int[] { 4 }, false));
                }
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
