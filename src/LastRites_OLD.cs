/*
 * Queues one revive selection on the first frame, ticks it until the action list is empty, and
 * then finishes the card with no further steps.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LastRites_OLD : FactionCard
{

    public override void CustomUpdate()
    {
        if (!inProcess)
        {

            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
            actions.Add(new CommReviveSelect("REVIVE"));

        }
        else if (actions.Count > 0)
        {

            actions[0].CustomUpdate();

        }
        else
        {
            FinishAllCardActions();
        }

    }

}
