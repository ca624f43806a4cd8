/*
 * Implements a lasting effect card that occupies one of four row slots. When a drawn card's colour
 * matches, RowEffectMove queues one AIDrawTwoKillLowest for the row for each matching card not yet
 * marked by this card. It marks each such card with an AlreadyDidLECEffectStatus so later triggers
 * skip it. The queued AI actions then run one at a time until none remain. ReturnValue scores the
 * card for the AI by the number of cards on positions 1 and 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Negotiator : LastingEffectCard
{
    List<GameObject> cardsToMove;
    int endCounter = 0;

    public override void CheckPossibleRows()
    {
        // This runs once per card. Slots 0 to 3 are highlighted on board positions 1, 2, 4 and 5,
        // and each is offered only while rowEffectsCards holds nothing for it.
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
        // The setup is guarded by inProcess, so it runs once per trigger. A null cardDrown skips
        // it, and if no AI actions remain, the teardown runs at once.
        if (!inProcess && cardDrown != null)
        {
            inProcess = true;
            // The loop works on a copy of the row list, so changes to the board list do not alter
            // it.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);

            for (int i = 0; i < cardsToMove.Count; i++)
            {
                CommunityCard commCard = cardsToMove[i].GetComponent<CommunityCard>();

                if (commCard.properties.cardColor == colorDrown)
                {
                    bool canAffect = true;
                    // Any status whose fatherCard is this card blocks the effect, not only the
                    // AlreadyDidLECEffectStatus added below.
                    foreach (CommCardStatus status in commCard.statusManager.statusList)
                    {
                        //If already added ignore this effect
                        if (status.fatherCard == this)
                        {
                            canAffect = false;
                        }
                    }

                    // Example: two matching unmarked cards queue two AIDrawTwoKillLowest actions
                    // for the same row. Ally protection is not checked here.
                    if (canAffect)
                    {
                        AIActions.Add(new AIDrawTwoKillLowest(currentRow));
                        ParticleManager.instance.showRowTriggerParticles(currentRow);
                        commCard.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(this));
                    }
                }
            }
        }

        if (AIActions.Count > 0)
        {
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
    /// Performs the same teardown as the empty-queue branch of RowEffectMove.
    /// </summary>
    public void CheckIfActionEnded()
    {
        inProcess = false;
        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }

    /// <summary>
    /// Each free slot scores 6 plus 2 for each card on its position. Position 2 is scored first, so
    /// a tie keeps currentRow at 2. Example: 2 cards on position 2 give 10 and 1 card on position 1
    /// gives 8, so row 2 wins. If no slot is free, the score is -100.
    /// </summary>
    public override void ReturnValue()
    {
        int bestValue = 0;
        int value = 6;

        bool fireCell = false;

        if (FactionManager.instance.rowEffectsCards[1] == null)
        {
            value += CardManager.instance.cardsOnBoard[2].Count * 2;
            if (value > bestValue)
            {
                bestValue = value;
                currentRow = 2;
            }

            fireCell = true;
        }

        value = 6;

        if (FactionManager.instance.rowEffectsCards[0] == null)
        {
            value += CardManager.instance.cardsOnBoard[1].Count * 2;
            if (value > bestValue)
            {
                bestValue = value;
                currentRow = 1;
            }

            fireCell = true;
        }

        if (!fireCell)
        {
            bestValue = -100;
        }


        // Replaces the AI's current choice only when this score is strictly higher.
        if (bestValue > AIPlayer.instance.bestFactionValue)
        {   
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = bestValue;
        }
    }
}
