/*
 * Clears up to four row effect slots, removing each lasting effect card not owned by the local
 * player. It then returns any card in rows 4 and 5 whose value is above its starting value to that
 * starting value. Each step runs on an idle tick after any pending action finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedSky : FactionCard
{
    private List<CommunityCard> shuffledCards;
    private List<CommunityCard> cardsToDrag;
    private int stuffLeft = 5;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            shuffledCards = null;
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
                return;
            }
            if(stuffLeft > 1)
            {
                stuffLeft--;
                // stuffLeft goes 5 → 4 → 3 → 2 → 1 across these ticks, so slots 3, 2, 1 and 0 are
                // checked in that order.
                if(FactionManager.instance.rowEffectsCards[stuffLeft - 1] != null)
                {
                    LastingEffectCard lastEffect = FactionManager.instance.rowEffectsCards[stuffLeft - 1];
                    // Ownership is judged by comparing player names with the local player.
                    if (lastEffect.ownerName != PlayerData.instance.localPlayer.playerName) 
                    {
                        actions.Add(new RemoveLECRequest(lastEffect.cardID, lastEffect.owner));
                    }
                }
            }
            else if(stuffLeft == 1)
            {
                stuffLeft--;
                for(int i = 4; i<6; i++)
                {
                    foreach(GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard cc = card.GetComponent<CommunityCard>();
                        // Only raised values are reset; lowered values stay as they are.
                        if(cc.properties.value > cc.properties.startingValue)
                        {
                            actions.Add(new CommValueChangeRequest(cc, this, cc.properties.startingValue));
                        }
                    }
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
