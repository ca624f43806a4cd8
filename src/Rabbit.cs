/*
 * Lets the local player kill one community card in rows 1–5 that is not ally-protected; frozen
 * cards are included. The first tick clears particles and any current selection. The next idle
 * tick queues a CommSelectAction, and once a card is selected the selection is finished and a
 * CardKillRequest for that card's ID is appended behind it. With its single action spent and
 * nothing pending, the card finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rabbit : FactionCard
{
    private int actionsLeft = 1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                // This check comes before the front action is advanced, so the selection is
                // consumed on the tick it appears; clearing selectedCard afterwards stops a second
                // kill from being queued.
                if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction)actions[0]).FinishSelection();
                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;
                }
                if(actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
                return;
            }

            CardManager.instance.DisableAllCardParticles();

            if (actionsLeft > 0)
            {
                actionsLeft--;
                List<CommunityCard> possibleToKill = new List<CommunityCard>();
                for(int i = 1; i < 6; ++i)
                {
                    foreach(GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard cc = card.GetComponent<CommunityCard>();
                        if(!cc.statusManager.allyProtected)
                        {
                            possibleToKill.Add(cc);
                        }
                    }
                }
                // With no eligible card nothing is queued, and the next idle tick finishes because
                // actionsLeft is already 0.
                if(possibleToKill.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleToKill, "KILL", false));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
