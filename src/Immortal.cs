/*
 * Implements a lasting row effect used both for placement and for AI scoring. CheckPossibleRows
 * lights each of the four row slots whose rowEffectsCards entry is empty and marks it available.
 * PreActivateActions sets positive from the row and from whether the owner is the local player.
 * RowEffectMove queues an afterlife swap for each card in the current row whose color matches
 * colorDrown and that carries no status from this card. It tags those cards, then drives the
 * queued AI actions until none remain and releases the row. ReturnValue scores rows 2 and 1 for
 * the AI.
 */
using System.Collections.Generic;
using UnityEngine;

public class Immortal : LastingEffectCard
{
    List<GameObject> cardsToMove;
    int endCounter;
    [UnityEngine.Header("Immortal")] public bool enterOnce;
    bool positive;

    public Immortal() { }

    public override void CheckPossibleRows()
    {
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;
            // Slot indices 0 to 3 pair with board areas 1, 2, 4 and 5; the checkedPossibleRows
            // flag lets this body run once.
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

    public override void PreActivateActions()
    {
        // Rows 1 and 2 set positive when the owner is the local player, and rows 4 and 5 set the
        // reverse; any other row leaves positive unchanged.
        switch (currentRow)
        {
            case 1:
                if (ownerName == PlayerData.instance.localPlayer.playerName)
                {
                    positive = true;
                }
                else
                {
                    positive = false;
                }
                break;
            case 2:
                if (ownerName == PlayerData.instance.localPlayer.playerName)
                {
                    positive = true;
                }
                else
                {
                    positive = false;
                }
                break;
            case 4:
                if (ownerName == PlayerData.instance.localPlayer.playerName)
                {
                    positive = false;
                }
                else
                {
                    positive = true;
                }
                break;
            case 5:
                if (ownerName == PlayerData.instance.localPlayer.playerName)
                {
                    positive = false;
                }
                else
                {
                    positive = true;
                }
                break;
        }
    }

    public override void RowEffectMove()
    {
        if (!inProcess && cardDrown != null)
        {
            inProcess = true;
            // The row is copied into a new list, so the scan works on a snapshot even if the board
            // list changes later.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);

            for (int val = 0; val < cardsToMove.Count; val++)
            {
                CommunityCard ccard = cardsToMove[val].GetComponent<CommunityCard>();
                if (ccard.properties.cardColor == colorDrown)
                {
                    // A card is eligible only when none of its statuses came from this card, so
                    // the tag added below stops the same card from triggering again.
                    bool isProtected = true;

                    foreach (var status in ccard.statusManager.statusList)
                    {
                        if (status.fatherCard == this)
                        {
                            isProtected = false;
                        }
                    }

                    if (isProtected)
                    {
                        // A swap is queued per eligible card only when the row holds more than one
                        // card, but the card is tagged either way.
                        if (CardManager.instance.cardsOnBoard[currentRow].Count > 1)
                        {
                            AIActions.Add(new AISwapAfterlife(currentRow, !positive, positive));
                            ParticleManager.instance.showRowTriggerParticles(currentRow);
                        }
                        ccard.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(this));
                    }
                }
            }
        }
        // This also runs on the setup call, so the first queued swap starts on the same frame it
        // is queued.
        if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            // CheckIfActionEnded performs these same four steps.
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
        // Each free row scores 6 plus 2 per card in its board list. Row 2 is scored first, and row
        // 1 replaces it only with a strictly higher score. Example: row 2 with 3 cards scores 12
        // and row 1 with 4 cards scores 14, so currentRow ends as 1.
        int bestValue = 0;

        int postValue = 6;
        bool foundFree = false;

        if (FactionManager.instance.rowEffectsCards[1] == null)
        {
            postValue += CardManager.instance.cardsOnBoard[2].Count * 2;

            if (postValue > bestValue)
            {
                bestValue = postValue;
                currentRow = 2;
            }

            foundFree = true;
        }

        postValue = 6;
        if (FactionManager.instance.rowEffectsCards[0] == null)
        {
            postValue += CardManager.instance.cardsOnBoard[1].Count * 2;

            if (postValue > bestValue)
            {
                bestValue = postValue;
                currentRow = 1;
            }

            foundFree = true;
        }

        // With neither slot free the score is -100, so this card becomes the best faction card
        // only if the current best is below -100.
        if (!foundFree)
        {
            bestValue = -100;
        }

        if (bestValue > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = bestValue;
        }
    }
}
