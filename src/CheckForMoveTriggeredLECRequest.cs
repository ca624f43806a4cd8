/*
 * Checks whether any lasting effect card in FactionManager.rowEffects has the commMove trigger
 * and, if so, asks the server to resolve it, tagging the message with the action's origin. It then
 * waits on PlayerData.isWaitingForServer and removes itself from the queue that matches that
 * origin.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class CheckForMoveTriggeredLECRequest : MoWAction
{
    public CheckForMoveTriggeredLECRequest()
    {
        inProcess = false;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The time counter is captured before AssignOrigin and written back afterwards, so
            // assigning the origin leaves GameManager.timeCounter unchanged.
            int tempTime = GameManager.instance.timeCounter;
            AssignOrigin();
            GameManager.instance.timeCounter = tempTime;

            // There are three outcomes. An empty rowEffects removes the action at once. Row
            // effects without a commMove trigger send nothing, and the action leaves on the
            // following call if the wait flag is already false. A matching trigger sends the
            // request and blocks until the flag is cleared.
            if (FactionManager.instance.rowEffects.Count > 0)
            {
                bool atLeastOneOfThis = false;
                foreach (LastingEffectCard card in FactionManager.instance.rowEffects)
                {
                    if (card.trigger == LastingEffectCard.Trigger.commMove)
                        atLeastOneOfThis = true;
                }

                if (atLeastOneOfThis)
                {
                    string actionString = PlayerData.instance.localPlayer.playerName
                                          + "/CheckForMoveTriggeredLEC"
                                          + "/" + origin;
                    NetworkManager.instance.SendAction(actionString);
                    PlayerData.instance.isWaitingForServer = true;
                }
            }
            else
            {
                if (origin == ActionOrigins.gameManager)
                    GameManager.instance.pendingActions.Remove(this);
                else if (origin == ActionOrigins.faction)
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                else if (origin == ActionOrigins.roundEffect)
                {
                }
            }
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
            else if (origin == ActionOrigins.roundEffect)
            {
            }
        }
    }
}
