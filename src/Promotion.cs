/*
 * A faction card that offers one drag of a gray board card to position 0. After clearing selection
 * state, it gathers every gray card on rows 1 to 5 that is neither ally-protected nor frozen and
 * queues the drag once. When no card qualifies, or once the drag is done, the next call finishes
 * the card.
 */
using System.Collections.Generic;
using UnityEngine;

public class Promotion : FactionCard
{
    private int actionsLeft = 2;
    private bool alreadyMoved = false;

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
            actions[0].CustomUpdate();
        }
        else if (!alreadyMoved)
        {
            // alreadyMoved ensures this gather-and-queue step runs only once, so the next idle
            // call finishes the card.
            alreadyMoved = true;
            List<CommunityCard> cardsToPass = new List<CommunityCard>();
            for (int j = 1; j < 6; j++)
            {
                foreach (GameObject gameObject in CardManager.instance.cardsOnBoard[j])
                {
                    CommunityCard card = gameObject.GetComponent<CommunityCard>();

                    if((!card.statusManager.allyProtected && !card.statusManager.frozen && card.properties.cardColor == CardColors.gray))
                    {
                        cardsToPass.Add(card);
                    }
                }
            }

            if(cardsToPass.Count > 0)
            {
                int[] allowedMoves = new int[1] { 0 };
                actions.Add(new CommDragConsequence(cardsToPass, allowedMoves, false));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
