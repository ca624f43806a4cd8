/*
 * Has the player choose a card to revive and queues a revive request for it with the argument 7.
 * Then, if plateauCards is not empty, it offers its first card a drag to position 1 or 5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LastRites : FactionCard
{
    int actionsLeft = 2;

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
            if (actions[0].GetType() == typeof(CommReviveSelect))
            {
                CommReviveSelect action = (CommReviveSelect)actions[0];
                // Once a card has been chosen, the selection is finished and the revive request is
                // appended behind it, so it runs after the selection.
                if (action.revivedCard != null)
                {
                    action.FinishSelection();
                    actions.Add(new CardReviveRequest(action.revivedCard, 7));
                }
            }
            actions[0].CustomUpdate();
        }
        else if (actionsLeft > 1)
        {
            actionsLeft--;
            actions.Add(new CommReviveSelect("REVIVE"));
        }
        else if (actionsLeft == 1 && CardManager.instance.plateauCards.Count > 0)
        {
            actionsLeft--;

            List<CommunityCard> possibleCards = new List<CommunityCard>();
            // Only the first plateau card is offered.
            possibleCards.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
            int[] pletons = { 1, 5 };
            actions.Add(new CommDragConsequence(possibleCards, pletons));
        }
        else
        {
            FinishAllCardActions();
        }

    }

}
