/*
 * Lasting-effect card tied to one of four row-effect slots, slot 0 to 3 standing for board rows 1,
 * 2, 4 and 5. When its row effect fires, each card in its row whose colour equals colorDrown is
 * moved to the mirrored row 6 - currentRow, or, if that card is protected or frozen, an action
 * removing this card is queued; the queued AI actions run one per call until none remain, then
 * CheckIfActionEnded releases the turn. PreActivateActions discards deck cards while another
 * BlackMirror in the mirrored slot drew the same colour as the deck's top card. IAPlaceCard and
 * ReturnValue score the free slots for the AI.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackMirror : LastingEffectCard
{
    [Header("Black Mirror")]
    public bool enterOnce;

    private List<GameObject> cardsToMove;
    private int endCounter = 0;

    public override void PreActivateActions()
    {
        // Mirrored row, then its slot index. Example: currentRow 5 gives faintPos 1 and slot 0;
        // currentRow 2 gives faintPos 4 and slot 2.
        int faintPos = 6 - currentRow;
        int playerId = -1;
        switch (faintPos)
        {
            case 1:
                playerId = 0;
                break;
            case 2:
                playerId = 1;
                break;
            case 4:
                playerId = 2;
                break;
            case 5:
                playerId = 3;
                break;
        }

        if(FactionManager.instance.rowEffectsCards[playerId] != null && FactionManager.instance.rowEffectsCards[playerId].GetType() == typeof(BlackMirror))
        {
            BlackMirror tmpMirror = (BlackMirror)FactionManager.instance.rowEffectsCards[playerId];
            
            CardColors currColor = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor;

            // Removes top deck cards while the card at deckCards index 0 has the colour the
            // opposite mirror drew. Example: that mirror drew colour X and the deck starts X, X,
            // Y, so two cards are removed and Y is left on top.
            while (tmpMirror.cardDrown.properties.cardColor == currColor)
            {
                GameObject rCard = CardManager.instance.deckCards[0];
                CardManager.instance.RemoveTopDeckCard();
                currColor = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor;
            }
        }
        
    }

    public override void CheckPossibleRows()
    {
        // Runs only while checkedPossibleRows is false; every empty slot lights its row and board
        // area (slots 0 to 3 map to areas 1, 2, 4, 5) and is marked in rowAvailable.
        if(!checkedPossibleRows)
        {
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

            // Copied so moving cards out of the row during the queued actions does not change the
            // list being iterated.
            cardsToMove = new List<GameObject>(CardManager.instance.cardsOnBoard[currentRow]);
            
            for (int i = 0; i < cardsToMove.Count; i++)
            {
                CommunityCard comm = cardsToMove[i].GetComponent<CommunityCard>();
                if(comm.properties.cardColor == colorDrown)
                {
                    if(!comm.statusManager.allyProtected && !comm.statusManager.frozen)
                    {
                        // Each offset lands the card on 6 - currentRow: 1+4=5, 2+2=4, 4-2=2,
                        // 5-4=1. Any other row queues no move.
                        switch (currentRow)
                        {
                            case 1:
                                AIActions.Add(new AICommMove(comm, 5 ,4));
                                ParticleManager.instance.showRowTriggerParticles(currentRow);
                                break;
                            case 2:
                                AIActions.Add(new AICommMove(comm, 5 ,2));
                                ParticleManager.instance.showRowTriggerParticles(currentRow);
                                break;
                            case 4:
                                AIActions.Add(new AICommMove(comm, 5 ,-2));
                                ParticleManager.instance.showRowTriggerParticles(currentRow);
                                break;
                            case 5:
                                AIActions.Add(new AICommMove(comm, 5 ,-4));
                                ParticleManager.instance.showRowTriggerParticles(currentRow);
                                break;
                        }
                    }
                    else
                    {
                        // A protected or frozen match does not stop the other moves; it adds the
                        // removal of this lasting effect card alongside them.
                        AIActions.Add(new AIRowEffectRemoveSelf(this));
                    }
                }
            }
        }
        


        // Runs both the update and the fixed-update step of the head AI action on each call; the
        // effect only closes once AIActions is empty.
        if(AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        
        else
        {
            CheckIfActionEnded();
        }
    }

    public override void CheckIfActionEnded()
    {
        // Resetting inProcess lets the next trigger build a new cardsToMove; the card leaves
        // rowEffectsPlaying before the turn-end check.
        inProcess = false;

        ParticleManager.instance.clearRowTriggerParticles(currentRow);
        FactionManager.instance.rowEffectsPlaying.Remove(this);
        AIAction.CheckIfTurnEnded();
    }

    public override void IAPlaceCard()
    {
        // A free slot scores 6 plus 2 per card in its row, and the second slot checked replaces
        // the first only with a strictly higher score. Example: rows 2 and 1 both hold 3 cards, 12
        // each, so row 2 is kept.
        int lowestValue = 0;
        int currentTmpValue = 6;
        currentRow = 0;

        if(FactionManager.instance.rowEffectsCards[1] == null)
        {
            currentTmpValue += CardManager.instance.cardsOnBoard[2].Count * 2;

            if(currentTmpValue > lowestValue)
            {
                lowestValue = currentTmpValue;
                currentRow = 2;
            }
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
        }

        // With neither of the first two slots free it falls back to row 4, then row 5; with all
        // four taken currentRow stays 0.
        if(currentRow == 0)
        {
            if(FactionManager.instance.rowEffectsCards[2] == null)
            {
                currentRow = 4;
            }
            else if(FactionManager.instance.rowEffectsCards[3] == null)
            {
                currentRow = 5;
            }
        }
        
        string emptyName = PlayerData.instance.oponentPlayer.playerName;

        // Inserted at index 0 so this placement comes before other pending actions; the opponent's
        // name fills both name arguments.
        GameManager.instance.pendingActions.Insert(0,new PlaceLECAction(cardID, currentRow, emptyName,emptyName));
    }

    public override void ReturnValue()
    {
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

        // With neither slot 0 nor slot 1 free the score becomes -100; rows 4 and 5 are not scored
        // here.
        if(!foundPossibleRow)
        {
            lowestValue = -100;
        }


        // currentRow stays set to the scored row even when this card does not become the best
        // choice.
        if(lowestValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCardRow = currentRow;
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = lowestValue;
        }
    }
}
