/*
 * Places a lasting effect on one of four row slots and reacts to drawn cards while it plays.
 * CheckPossibleRows runs once per instance: it marks each empty slot as available and shows its
 * particles. RowEffectDraw is called repeatedly. On its first call, if the drawn card has the
 * colour colorDrown, it queues an AI move that shifts the card by an offset set by the current
 * row, plus one draw action per community draw. Later calls time out the draw actions and step the
 * queue, and when the queue is empty the effect stops playing. ReturnValue scores the card for
 * AIPlayer, preferring slot 3 and then slot 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventor : LastingEffectCard
{
    List<GameObject> cardsToMove;
    [HideInInspector] public bool enterOnce;

    public int endCounter = 0;

    /// <summary>
    /// Number of calls each queued draw action is given before it is dropped; reset to 75 after
    /// each removal.
    /// </summary>
    int drawTicks = 75;

    public override void CheckPossibleRows()
    {
        // The body runs only while checkedPossibleRows is false, then sets it, so particles are
        // shown once.
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;

            // Slots map to board rows by their area particles: slot 0 to row 1, slot 1 to row 2,
            // slot 2 to row 4, slot 3 to row 5. rowAvailable is only set to true here, so an
            // occupied slot keeps whatever flag it had.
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

    public override void RowEffectDraw(string drawnCardID)
    {
        // The drawn card is looked up on every call, although only the first call uses it.
        CommunityCard drawnCard = CardManager.instance.GetCommunityCardFromID(drawnCardID);

        if (!inProcess)
        {
            inProcess = true;

            // A card of any other colour queues nothing, so the empty queue ends the effect on
            // this same call.
            if(drawnCard.properties.cardColor == colorDrown)
            {
                // Offsets by row: row 1 gives -2, row 2 gives -1, row 4 gives +1, row 5 gives +2.
                // Any other row queues no move.
                switch (currentRow)
                {
                    case 1:
                        AIActions.Add(new AICommMove(drawnCard, 0, -2));
                        ParticleManager.instance.showRowTriggerParticles(currentRow);
                        break;

                    case 2:
                        AIActions.Add(new AICommMove(drawnCard, 0, -1));
                        ParticleManager.instance.showRowTriggerParticles(currentRow);
                        break;

                    case 4:
                        AIActions.Add(new AICommMove(drawnCard, 0, 1));
                        ParticleManager.instance.showRowTriggerParticles(currentRow);
                        break;

                    case 5:
                        AIActions.Add(new AICommMove(drawnCard, 0, 2));
                        ParticleManager.instance.showRowTriggerParticles(currentRow);
                        break;
                }

                // The number of draws is read from CardManager.instance.drawnCard, not from the
                // drawnCard looked up above.
                for (int i = 0; i < CardManager.instance.drawnCard.properties.communityDraws; i++)
                {
                    AIActions.Add(new AICommDrawAction());
                    drawTicks = 75;
                }
            }
        }
        else
        {
            if(AIActions.Count > 0)
            {
                // Draw actions are timed here: after 75 calls the front draw action is removed
                // whatever its state. Other action types are not removed by this code.
                if(AIActions[0].GetType() == typeof(AICommDrawAction))
                {
                    drawTicks--;

                    if(drawTicks <= 0)
                    {
                        AIActions.Remove(AIActions[0]);
                        drawTicks = 75;
                    }
                }
            }
        }

        // The front action gets both CustomUpdate and CustomFixedUpdate on each call.
        if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            // When the queue is empty: inProcess is reset, the trigger particles are cleared and
            // the card leaves rowEffectsPlaying. The turn-end check runs only while the game waits
            // for the AI.
            inProcess = false;
            ParticleManager.instance.clearRowTriggerParticles(currentRow);
            FactionManager.instance.rowEffectsPlaying.Remove(this);

            if (GameManager.instance.waitingForAI)
            {
                AIAction.CheckIfTurnEnded();
            }
        }
    }

    /// <summary>
    /// Base score is 10 + (10 - 2 * round) * 2; in round 2 that is 10 + 12 = 22. A free slot 3
    /// picks row 5. Otherwise the score loses 3 and a free slot 2 picks row 4. If both are taken it
    /// loses a further 200 and currentRow is left unchanged.
    /// </summary>
    public override void ReturnValue()
    {
        int factionValue = 10;
        factionValue += (10 - GameManager.instance.round * 2) * 2;

        if (FactionManager.instance.rowEffectsCards[3] == null)
        {
            currentRow = 5;
        }
        else
        {
            factionValue -= 3;

            if (FactionManager.instance.rowEffectsCards[2] == null)
            {
                currentRow = 4;
            }
            else
            {
                factionValue -= 200;
            }
        }

        if (factionValue > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = factionValue;
        }
    }

}
