/*
 * A lasting row-effect card with three roles. CheckPossibleRows runs once per checkedPossibleRows
 * flag, marking each empty row-effect slot as available and lighting its row and area particles.
 * RowEffectMove, on its first call, gives each card in currentRow a colour-change status to a
 * different random colour plus a marker status, skipping cards that already hold a status tied to
 * this card. It then ticks AIActions until the list is empty and releases the row. ReturnValue
 * scores slots 1 and 0 for the AI and records this card as the best faction card when the score
 * beats the current best.
 */
using System.Collections.Generic;
using UnityEngine;

// Row effect:
// Each card of the row changes to a random different color.

public class Scrambler : LastingEffectCard
{
    [Header("Scrambler")]
    public bool enterOnce;

    private List<GameObject> cardsToMove;

    private int endCounter = 0;

    public Scrambler() { }

    public override void CheckPossibleRows()
    {
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;
            // Slots 0, 1, 2 and 3 light board areas 1, 2, 4 and 5; area 3 has no slot.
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
        if (!inProcess)
        {
            inProcess = true;
            // Works on a copy of the row, so the loop does not depend on later changes to the
            // board list.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);
            for (int i = 0; i < cardsToMove.Count; i++)
            {
                CommunityCard card = cardsToMove[i].GetComponent<CommunityCard>();
                bool canAdd = true;
                // A card holding any status whose fatherCard is this instance is skipped, so a
                // card is not given a second colour change by this effect.
                foreach (CommCardStatus status in card.statusManager.statusList)
                {
                    if (status.fatherCard == this)
                    {
                        canAdd = false;
                    }
                }

                if (canAdd)
                {
                    if (card != null)
                    {
                        CardColors tmpColor = RandomColorGenerator.instance.NextColor;
                        // Keeps drawing until the colour differs from the card's current one, so
                        // this loops for as long as the generator returns that same colour.
                        while (tmpColor == card.properties.cardColor)
                        {
                            tmpColor = RandomColorGenerator.instance.NextColor;
                        }
                        // The colour change is applied as a status with a null father card rather
                        // than by writing cardColor directly.
                        card.statusManager.statusList.Add(new ColorChangeStatus(null, tmpColor));
                    }
                    card.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(this));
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
            // Runs once AIActions is empty. CheckIfActionEnded performs the same four cleanup
            // steps.
            inProcess = false;
            ParticleManager.instance.clearRowTriggerParticles(currentRow);
            FactionManager.instance.rowEffectsPlaying.Remove(this);
            AIAction.CheckIfTurnEnded();
        }
    }

    public void CheckIfActionEnded()
    {
        inProcess = false;
        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }

    public override void ReturnValue()
    {
        // Each empty slot scores 6 plus 2 per card in its row. For example, slot 1 empty with 3
        // cards in row 2 scores 12, and slot 0 empty with 4 cards in row 1 scores 14, so row 1
        // wins. A tie keeps row 2 because the comparison is strict.
        int tmpValue = 0;
        int adjacentValue = 6;
        bool canCheck = false;
        if (FactionManager.instance.rowEffectsCards[1] == null)
        {
            adjacentValue += CardManager.instance.cardsOnBoard[2].Count * 2;
            if (adjacentValue > tmpValue)
            {
                tmpValue = adjacentValue;
                currentRow = 2;
            }
            canCheck = true;
        }
        adjacentValue = 6;
        if (FactionManager.instance.rowEffectsCards[0] == null)
        {
            adjacentValue += CardManager.instance.cardsOnBoard[1].Count * 2;
            if (adjacentValue > tmpValue)
            {
                tmpValue = adjacentValue;
                currentRow = 1;
            }
            canCheck = true;
        }

        // With both slots taken, the score is -100; otherwise every available slot scores at least
        // 6.
        if (!canCheck)
        {
            tmpValue = -100;
        }

        // Only a strictly higher score replaces the AI's best, but currentRow has already been
        // written either way.
        if (tmpValue > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = tmpValue;
        }
    }
}
