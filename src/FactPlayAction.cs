/*
 * Opens a timed window for a faction play. It sets GameManager.playingFaction and loads 1850 into
 * the counter of the manager matching its origin, then waits for that counter to drop below zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class FactPlayAction : MoWAction
{
    public FactPlayAction()
    {
        playerControlled = true;
        processTicks = 1850;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // When canPlayFaction is false the action is taken off GameManager.pendingActions at
            // once, yet the counter and playingFaction are still set below.
            if (FactionManager.instance.canPlayFaction)
            {
                
            }
            else
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.timeCounter = processTicks;
            }
            else if(origin == ActionOrigins.faction)
            {
                FactionManager.instance.counter = processTicks;
            }else if(origin == ActionOrigins.roundEffect)
            {
                RoundEffectManager.instance.counter = processTicks;
            }
            GameManager.instance.playingFaction = true;
        }
        else
        {
            // This class never decrements these counters; it only watches them, and a roundEffect
            // origin is never removed here.
            if (origin == ActionOrigins.gameManager)
            {
                if (GameManager.instance.timeCounter < 0)
                {
                    GameManager.instance.pendingActions.Remove(this);
                }
            }
            else if (origin == ActionOrigins.faction)
            {
                if (FactionManager.instance.counter < 0)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
            else if (origin == ActionOrigins.roundEffect)
            {
                
            }
        }
    }
}
