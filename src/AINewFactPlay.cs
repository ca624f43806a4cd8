/*
 * Shows a faction card played from the AI's hand, then sends it off the board. The first update
 * enlarges the card and turns it face up, moves it from P2Hand to p2Discard and
 * pendingFactionCards, and sets GameManager's playingFaction flag. The next 200 updates count
 * down, with a sound when the count hits exactly zero.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AINewFactPlay : MoWAction {

    FactionCard factionPlayed;

    public AINewFactPlay(FactionCard _factionPlayed)
    {
        inProcess = false;
        factionPlayed = _factionPlayed;
        processTicks = 200;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            GameManager.instance.playingFaction = true;
            factionPlayed.displayRotation = DisplayRotation.straight;
            factionPlayed.displayFace = DisplayFace.front;
            factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x, factionPlayed.transform.rotation.y, 0);
            factionPlayed.DisplSize = DisplaySize.big;
            
            MoWSoundManager.instance.PlayCardSitLightSound();
            FactionManager.instance.P2Hand.Remove(factionPlayed);
            FactionManager.instance.AlignHands();
            FactionManager.instance.p2Discard.Add(factionPlayed);
            FactionManager.instance.pendingFactionCards.Add(factionPlayed);
        }
        else
        {
            processTicks -= 1;
            
            if (processTicks == 0)
            {
                MoWSoundManager.instance.PlayCardMove2Sound();
            }
            
            if (processTicks < 0)
            {
                factionPlayed.DisplSize = DisplaySize.normal;
                factionPlayed.position = CardManager.instance.afterlifePosition + Vector3.left * 15;

                // This branch repeats on every later update while the action stays queued, because
                // this method never removes it.
                factionPlayed.CustomAIUpdate();                
                
            }
        }        
    }
}
