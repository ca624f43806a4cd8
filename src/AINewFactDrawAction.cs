/*
 * The AI opponent draws a faction card, then plays the card it rates best. The first update draws.
 * Later updates count down, and once the count drops below zero the AI re-rates its hand, queues a
 * faction play or places a row effect, and drops this action from the pending queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class AINewFactDrawAction : MoWAction {

    public AINewFactDrawAction()
    {
        processTicks = 80;
        inProcess = false;
        // Counted when the action is built, not when it first runs.
        CardManager.instance.FactionCardsPlayedP2 += 1;

    }

    //  Draw a faction card
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            FactionManager.instance.DrawFaction(PlayerData.instance.oponentPlayer.playerName, PlayerData.instance.oponentPlayer.playerName);
            MoWSoundManager.instance.PlayCardDrawnSound();
        }
        else
        {
            processTicks -= 1;
            if (processTicks < 0)
            {
                
                AIPlayerNew.instance.CalculateFactionValue();
                // The else-if binds to the inner place check, so with no chosen card nothing is
                // played, yet the action is still removed below.
                if (AIPlayerNew.instance.bestFactionCard != null)
                if (AIPlayerNew.instance.bestFactionCard.place == Place.faction)
                {
                    // Play the faction card
                    FactionManager.instance.pendingFactionCards.Add(AIPlayerNew.instance.bestFactionCard);
                    GameManager.instance.pendingActions.
                        Insert(1, new OpponentPlayedFactionCard(AIPlayerNew.instance.bestFactionCard.cardID, false));                   
                } 
                else if (AIPlayerNew.instance.bestFactionCard.place == Place.row)
                {
                    // Place the row effect
                    ((LastingEffectCard)AIPlayerNew.instance.bestFactionCard).IAPlaceCard();
                    Debug.Log("Jugo una lastingEffect");
                }
                GameManager.instance.pendingActions.Remove(this);
            }            
        }
          
    }

}
