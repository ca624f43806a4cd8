/*
 * Draws one community card, or three if the top deck card is blue when the effect starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mobilize : FactionCard
{
    int drawsLeft = 1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;

            // The colour is read once, on the first call, before any draw is queued.
            if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor == CardColors.blue)
            {
                drawsLeft = 3;
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
            else
            {
                // Each draw is queued only after the previous one has left the queue.
                if (drawsLeft > 0)
                {
                    drawsLeft--;
                    actions.Add(new CommDrawRequestAction(1, "null"));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
