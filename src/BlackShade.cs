/*
 * Faction card that replaces the lasting effects in slots 2 and 3 (board rows 4 and 5) with newly
 * spawned cards. stuffLeft counts down from 6, once per idle frame, in two runs of three: remove
 * the slot's current card, spawn card "03-4-007" for currentOwner, then start that spawned copy
 * and queue its placement in row 4 or 5. While the spawn action runs, its spawnedCopy is captured
 * at process tick 5 into blackMirrors, which the placement step indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class BlackShade : FactionCard
{
    private List<LastingEffectCard> blackMirrors;
    private int stuffLeft = 6;
    
    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;

            blackMirrors = new List<LastingEffectCard>();
        }

        else if(actions.Count > 0)
        {
            // Area and row highlights are cleared on every frame in which an action is queued.
            ParticleManager.instance.clearAreaParticles();
            ParticleManager.instance.clearRowParticles();
            
            if(actions[0].GetType() == typeof(SpawnFactionCardAction))
            {
                SpawnFactionCardAction action = (SpawnFactionCardAction)actions[0];
                if(action.inProcess && action.processTicks == 5)
                {
                    blackMirrors.Add((LastingEffectCard)action.spawnedCopy);
                }
            }

            if(actions.Count > 0)
                actions[0].CustomUpdate();
        }

        else
        {
            CardManager.instance.DisableAllCardParticles();

            UIManager.instance.selectingCardBackground = false;

            if(stuffLeft > 0)
            {
                switch (stuffLeft)
                {
                    case 3:
                    case 6:
                        // stuffLeft 6 targets slot 2 and 3 targets slot 3; an empty slot queues
                        // nothing, but the step still counts down.
                        int pos1 = stuffLeft == 6 ? 2 : 3;
                        if(FactionManager.instance.rowEffectsCards[pos1] != null)
                        {
                            LastingEffectCard card = FactionManager.instance.rowEffectsCards[pos1];
                            actions.Add(new RemoveLECRequest(card.cardID, card.owner));
                        }
                        break;

                    case 2:
                    case 5:
                        actions.Add(new SpawnFactionCardRequest("03-4-007", currentOwner));
                        break;

                    case 1:
                    case 4:
                        // Needs the matching spawn to have reached tick 5: stuffLeft 4 uses the
                        // first copy with row 4, stuffLeft 1 the second copy with row 5.
                        LastingEffectCard tmpLEC = stuffLeft == 4 ? blackMirrors[0] : blackMirrors[1];
                        

                        int rowId = stuffLeft == 4 ? 4 : 5;
                        // CustomStart and CheckPossibleRows prepare the copy, and the area
                        // highlights it shows are cleared at once. The request goes to
                        // GameManager's pendingActions, not this card's actions, so the next idle
                        // step is not held back by it.
                        tmpLEC.CustomStart();
                        tmpLEC.CheckPossibleRows();
                        ParticleManager.instance.clearAreaParticles();
                        GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(tmpLEC.cardID, rowId, false));

                        break;
                }

                stuffLeft --;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
