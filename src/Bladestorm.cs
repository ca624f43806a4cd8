/*
 * Lasting-effect card that, when its row effect fires, kills the biggest card in the opposite row
 * 6 - currentRow once for each card of colorDrown in its own row that it has not marked before.
 * Each such card gets an AlreadyDidLECEffectStatus naming this card, so later triggers skip it.
 * Queued AI actions run one per call; once none remain the effect resets inProcess, clears its
 * highlights, leaves rowEffectsPlaying and checks for turn end. ReturnValue scores slots 0 and 1
 * for the AI.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bladestorm : LastingEffectCard
{
    [Header("Bladestorm")]
    public bool enterOnce;

    private List<GameObject> cardsToMove;
    private int endCounter = 0;

    public override void CheckPossibleRows()
    {
        if(!checkedPossibleRows)
        {
            // Each empty slot among 0 to 3 lights its row and board area 1, 2, 4 or 5 and is
            // marked in rowAvailable.
            checkedPossibleRows = true;
            
            if(FactionManager.instance.rowEffectsCards[0] == null)
            {
                ParticleManager.instance.showRowParticles(0);
                ParticleManager.instance.showAreaParticles(1, CardParticleState.blue);
                rowAvailable[0] = true;
            }

            if(FactionManager.instance.rowEffectsCards[1] == null)
            {
                ParticleManager.instance.showRowParticles(1);
                ParticleManager.instance.showAreaParticles(2, CardParticleState.blue);
                rowAvailable[1] = true;
            }

            if(FactionManager.instance.rowEffectsCards[2] == null)
            {
                ParticleManager.instance.showRowParticles(2);
                ParticleManager.instance.showAreaParticles(4, CardParticleState.blue);
                rowAvailable[2] = true;
            }
            
            if(FactionManager.instance.rowEffectsCards[3] == null)
            {
                ParticleManager.instance.showRowParticles(3);
                ParticleManager.instance.showAreaParticles(5, CardParticleState.blue);
                rowAvailable[3] = true;
            }
        }
    }

    public override void RowEffectMove()
    {
        if(!inProcess && cardDrown != null)
        {
            inProcess = true;

            // Copied so changes to the board row during the queued actions do not alter this loop.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);
            
            for (int i = 0; i < cardsToMove.Count; i++)
            {
                CommunityCard comm = cardsToMove[i].GetComponent<CommunityCard>();
                if(comm.properties.cardColor == colorDrown)
                {
                    // Starts true and becomes false if any status on the card has this card as
                    // fatherCard, so true means the card is not yet marked.
                    bool alreadyHitThis = true;
                    foreach (CommCardStatus cs in comm.statusManager.statusList)
                    {
                        if(cs.fatherCard == this)
                        {
                            alreadyHitThis = false;
                        }
                    }

                    if(alreadyHitThis)
                    {
                        int oppRow = 6 - currentRow;

                        // No kill is queued when the opposite row is empty, yet the card is still
                        // marked below, so it cannot cause a kill later. Example: currentRow 1
                        // gives oppRow 5, and two unmarked matching cards in row 1 queue two
                        // kills.
                        if(CardManager.instance.cardsOnBoard[oppRow].Count > 0)
                        {
                            this.AIActions.Add(new AIKillBiggestInRow(oppRow));
                            ParticleManager.instance.showRowTriggerParticles(currentRow);
                        }
                        
                        comm.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(this));
                    }

                }
            }
        }

        // When AIActions is empty this does inline the same steps as CheckIfActionEnded.
        if(AIActions.Count > 0)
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

    public void CheckIfActionEnded()
    {
        inProcess = false;

        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }

    public override void ReturnValue()
    {
        // Scores 6 plus 2 per card in the row for slot 1 (row 2), then slot 0 (row 1); a tie keeps
        // row 2, and -100 marks neither slot free. The result goes to AIPlayer.
        int lowestValue = 0;
        int currentTmpValue = 6;

        bool foundPossibleRow = false;

        if(FactionManager.instance.rowEffectsCards[1] == null)
        {
            currentTmpValue += CardManager.instance.cardsOnBoard[2].Count * 2;

            if(currentTmpValue > lowestValue)
            {
                lowestValue = currentTmpValue;
                currentRow = 2;
            }

            foundPossibleRow = true;
        }

        currentTmpValue = 6;
        if(FactionManager.instance.rowEffectsCards[0] == null)
        {
            currentTmpValue += CardManager.instance.cardsOnBoard[1].Count * 2;

            if(currentTmpValue > lowestValue)
            {
                lowestValue = currentTmpValue;
                currentRow = 1;
            }

            foundPossibleRow = true;
        }

        if(!foundPossibleRow)
        {
            lowestValue = -100;
        }

        if(lowestValue > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCardRow = currentRow;
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = lowestValue;
        }
    }
}
