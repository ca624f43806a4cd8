/*
 * Implements a lasting row effect and its AI scoring. CheckPossibleRows marks and highlights every
 * effect slot that is still empty. RowEffectMove is driven repeatedly: it pushes matching-colour
 * cards in the effect's row toward an outer row by queuing AI moves, then runs that queue one
 * action per call. ReturnValue estimates how good the card is for the AI and records it if it
 * beats the best candidate so far. Both finishing paths clear trigger particles, drop the effect
 * from rowEffectsPlaying and ask whether the turn has ended.
 */
using System.Collections.Generic;

using UnityEngine;

public class SpecialDelivery : LastingEffectCard
{
    /// <summary>
    /// Snapshot of the row's card objects, taken when the effect fires.
    /// </summary>
    List<GameObject> cardsToMove;
    int endCounter;

    [Header("Special Delivery")]
    public bool enterOnce;

    public SpecialDelivery() { }

    public override void CheckPossibleRows()
    {
        // The body runs only on the first call while checkedPossibleRows is false, so the
        // highlights are not added twice.
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;
            // Effect slot i maps to areas 1, 2, 4 and 5 for i = 0 to 3. A slot is offered only
            // when no effect card occupies it.
            if (FactionManager.instance.rowEffectsCards[0] == null) { ParticleManager.instance.showRowParticles(0); ParticleManager.instance.showAreaParticles(1, CardParticleState.blue); rowAvailable[0] = true; }
            if (FactionManager.instance.rowEffectsCards[1] == null) { ParticleManager.instance.showRowParticles(1); ParticleManager.instance.showAreaParticles(2, CardParticleState.blue); rowAvailable[1] = true; }
            if (FactionManager.instance.rowEffectsCards[2] == null) { ParticleManager.instance.showRowParticles(2); ParticleManager.instance.showAreaParticles(4, CardParticleState.blue); rowAvailable[2] = true; }
            if (FactionManager.instance.rowEffectsCards[3] == null) { ParticleManager.instance.showRowParticles(3); ParticleManager.instance.showAreaParticles(5, CardParticleState.blue); rowAvailable[3] = true; }
        }
    }

    public override void RowEffectMove()
    {
        if (!inProcess)
        {
            // Nothing is queued while no card has been drawn. In that case inProcess stays false
            // and the empty-queue branch below ends the effect at once.
            if (cardDrown != null)
            {
                inProcess = true;
                // Copied into a new list so the queued moves can change the board row without
                // disturbing this loop.
                cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);
                for (int i = 0; i < cardsToMove.Count; i++)
                {
                    CommunityCard comm = cardsToMove[i].GetComponent<CommunityCard>();
                    if (comm.properties.cardColor == colorDrown)
                    {
                        if (!comm.statusManager.allyProtected && !comm.statusManager.frozen)
                        {
                            // The offset sends each card to an outer row: row 1 - 1 and row 2 - 2
                            // both give 0, and row 4 + 2 and row 5 + 1 both give 6. Any other row
                            // queues no move.
                            switch (currentRow)
                            {
                                case 1:
                                    AIActions.Add(new AICommMove(comm, 5, -1));
                                    ParticleManager.instance.showRowTriggerParticles(currentRow);
                                    break;
                                case 2:
                                    AIActions.Add(new AICommMove(comm, 5, -2));
                                    ParticleManager.instance.showRowTriggerParticles(currentRow);
                                    break;
                                case 4:
                                    AIActions.Add(new AICommMove(comm, 5, 2));
                                    ParticleManager.instance.showRowTriggerParticles(currentRow);
                                    break;
                                case 5:
                                    AIActions.Add(new AICommMove(comm, 5, 1));
                                    ParticleManager.instance.showRowTriggerParticles(currentRow);
                                    break;
                            }
                        }
                        else { AIActions.Add(new AIRowEffectRemoveSelf(this)); }
                    }
                }
            }
        }

        // Only the front action is advanced on each call. The teardown below runs once the queue
        // is empty.
        if (AIActions.Count > 0) { AIActions[0].CustomUpdate(); AIActions[0].CustomFixedUpdate(); }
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
    public override void CheckIfActionEnded()
    {
        inProcess = false;
        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }

    public override void ReturnValue()
    {
        int value = 0;

        // Each candidate row starts at 6 and gains 2 per card on it. For example, slot 1 free with
        // 3 cards in board row 2 scores 6 + 3 * 2 = 12.
        int tempValue = 6;
        bool canRevive = false;

        if (FactionManager.instance.rowEffectsCards[1] == null)
        {
            tempValue += CardManager.instance.cardsOnBoard[2].Count * 2;
            if (tempValue > value)
            {
                value = tempValue;
                currentRow = 2;
            }
            canRevive = true;
        }

        tempValue = 6;

        // Row 1 replaces row 2 only on a strictly higher score, so a tie keeps row 2.
        if (FactionManager.instance.rowEffectsCards[0] == null)
        {
            tempValue += CardManager.instance.cardsOnBoard[1].Count * 2;
            if (tempValue > value)
            {
                value = tempValue;
                currentRow = 1;
            }
            canRevive = true;
        }

        // With both slots taken, the card scores -100 and currentRow is left as it was.
        if (!canRevive) { value = -100; }

        // The AI's best choice is overwritten only when this value is strictly higher than the
        // current best.
        if (value > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = value;
        }
    }
}
