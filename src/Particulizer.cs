/*
 * Provides a lasting row effect that, for each card of colorDrown in currentRow, queues an
 * AIMultiplySmallestInRow action with 2 as its second argument. CheckPossibleRows marks and
 * highlights each free row-effect slot. RowEffectMove is called repeatedly: it queues the effects
 * once, runs the AIActions queue, and when the queue empties it resets inProcess and removes
 * itself from rowEffectsPlaying. ReturnValue scores slots 0 and 1 for the AI and stores the chosen
 * row in currentRow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Particulizer : LastingEffectCard
{
    [Header("Particulizer")]
    public bool enterOnce= false; 
    private int endCounter;
    List<GameObject> cardsToMove;

    /// <summary>
    /// Guarded by checkedPossibleRows, so the body runs once until that flag is reset. Slots 0 to 3
    /// highlight board areas 1, 2, 4 and 5, and only slots with no effect card become available.
    /// </summary>
    public override void CheckPossibleRows()
    {
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;

            if (FactionManager.instance.rowEffectsCards[0] == null)
            {
                ParticleManager.instance.showRowParticles(0);
                ParticleManager.instance.showAreaParticles(1, CardParticleState.blue);
                rowAvailable[0] = true;
            }
            if (FactionManager.instance.rowEffectsCards[1] == null)
            {
                ParticleManager.instance.showRowParticles(1);
                ParticleManager.instance.showAreaParticles(2, CardParticleState.blue);
                rowAvailable[1] = true;
            }
            if (FactionManager.instance.rowEffectsCards[2] == null)
            {
                ParticleManager.instance.showRowParticles(2);
                ParticleManager.instance.showAreaParticles(4, CardParticleState.blue);
                rowAvailable[2] = true;
            }
            if (FactionManager.instance.rowEffectsCards[3] == null)
            {
                ParticleManager.instance.showRowParticles(3);
                ParticleManager.instance.showAreaParticles(5, CardParticleState.blue);
                rowAvailable[3] = true;
            }


        }
    }
    public override void RowEffectMove()
    {
        if(!inProcess && cardDrown!=null)
        {
            inProcess = true;
            // Iterates over a copy of the row's list rather than the board list itself.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);
            for(int i=0;i<cardsToMove.Count;i++)
            {
                CommunityCard card = cardsToMove[i].GetComponent<CommunityCard>();
                // Only cards of colorDrown trigger, and each card triggers once, since
                // AlreadyDidLECEffectStatus tagged with this card marks it. Two untagged matching
                // cards queue two multiply actions.
                if(card.properties.cardColor==colorDrown)
                {
                    bool alreadyDidLECEffect = false;
                    foreach(CommCardStatus status in card.statusManager.statusList)
                    {
                        if(status.fatherCard==(FactionCard)this)
                        {
                            alreadyDidLECEffect = true;
                        }
                    }
                    if(!alreadyDidLECEffect)
                    {
                        if(CardManager.instance.cardsOnBoard[currentRow].Count>0)
                        {
                            AIActions.Add(new AIMultiplySmallestInRow(currentRow, 2, true, null));
                            ParticleManager.instance.showRowTriggerParticles(currentRow);
                        }
                        // The tag is added whether or not an action was queued, so the card is
                        // skipped on later passes.
                        card.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(this));
                    }
                }
            }
        }
        if(AIActions.Count>0)
        {
            // CustomUpdate and CustomFixedUpdate both run on the head action in the same call.
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            inProcess = false;
            ParticleManager.instance.clearRowTriggerParticles(currentRow);
            FactionManager.instance.rowEffectsPlaying.Remove(this);
            AIAction.CheckIfTurnEnded();
        }
    }
    /// <summary>
    /// Performs the same reset and teardown as the empty-queue branch of RowEffectMove.
    /// </summary>
    public void CheckIfActionEnded()
    {
        inProcess = false;
        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }
    /// <summary>
    /// Each free slot scores 6 plus twice the card count of its board row: slot 1 maps to row 2,
    /// and slot 0 to row 1. Example: row 2 with 3 cards scores 12 and row 1 with 4 cards scores 14,
    /// so currentRow becomes 1. Row 2 is tested first, and strict &gt; keeps it on ties.
    /// </summary>
    public override void ReturnValue()
    {
        int toBeat = 0;
        int tempValue = 6;
        bool availableRow = false;
        
        if (FactionManager.instance.rowEffectsCards[1] == null)
        {
            tempValue += CardManager.instance.cardsOnBoard[2].Count*2;
            if (tempValue>toBeat)
            {
                toBeat = tempValue;
                currentRow = 2;
            }
            availableRow = true;
        }
        tempValue = 6;
        if (FactionManager.instance.rowEffectsCards[0] == null)
        {
            tempValue += CardManager.instance.cardsOnBoard[1].Count*2;
            if (tempValue>toBeat)
            {
                toBeat = tempValue;
                currentRow = 1;
            }

            availableRow = true;
        }
        // With no free slot the score is -100, so it can only win if bestFactionValue is lower
        // still.
        if(!availableRow)
        {
            toBeat = -100;
        }
        if (toBeat > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = toBeat;
        }
    }
}
