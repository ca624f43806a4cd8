/*
 * Revives up to three random afterlife cards, one per step, and then finishes. The value passed to
 * CardReviveRequest depends on the step: 0 when actionsLeft is 3, 2 when it is 2, and 5 when it is
 * 1.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Pilgrimage : FactionCard
{
    /// <summary>
    /// Counts 3 → 0, and each count queues at most one revive.
    /// </summary>
    private int actionsLeft = 3;
    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();
                //CUSTOM METHOD------------------------------------------------
                if (actionsLeft > 0)
                {
                    // When actionsLeft is 3, neither branch matches, so the first revive keeps 0.
                    int revivedValue = 0;
                    if(actionsLeft==2)
                    {
                        revivedValue = 2;
                    }
                    else if(actionsLeft==1)
                    {
                        revivedValue = 5;
                    }
                    // An empty afterlife skips the revive, but actionsLeft still drops.
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        int randomCard = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                        CommunityCard temp2= CardManager.instance.afterlifeCards[randomCard].GetComponent<CommunityCard>();
                        actions.Add(new CardReviveRequest(temp2, revivedValue));
                    }
                    actionsLeft--;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
