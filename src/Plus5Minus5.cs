/*
 * A lasting effect that sits in one of four row slots and shifts the value of cards of two chosen
 * colors in that row by 5. Slots 0–3 of FactionManager.rowEffectsCards correspond to board rows 1,
 * 2, 4 and 5. PreActivateActions chooses between clearing an effect already in the slot and
 * applying this one. RowEffectRemoveEffect and RowEffectMove are built to be called again and
 * again: each does its setup under inProcess and then drives the head of AIActions until the queue
 * empties. For the AI, ReturnValue scores the four slots and stores the winning slot index in
 * currentRow, and IAPlaceCard turns that index into a queued placement or removal.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plus5Minus5 : LastingEffectCard
{
    // * Public and Serialized variables
    [Header("+5/-5 Card")]
    public CardColors colorToAffect1;
    public CardColors colorToAffect2;
    [HideInInspector]
    public bool addValue;

    // * Private variables
    private List<GameObject> cardsToMove;
    private bool removingEffect;
    private int endCounter;
    public bool enterOnce;

    /// <summary>
    /// Runs its body once per card, guarded by checkedPossibleRows. It marks all four slots as
    /// available and lights each slot's row particles together with the blue area particles of the
    /// matching board row: slot 0 with area 1, 1 with 2, 2 with 4, and 3 with 5. It then sets the
    /// default placement, a row that triggers the colored-card move.
    /// </summary>
    public override void CheckPossibleRows()
    {
        if (!checkedPossibleRows)
        {
            checkedPossibleRows = true;
            rowAvailable[0] = true;
            ParticleManager.instance.showRowParticles(0);
            ParticleManager.instance.showAreaParticles(1, CardParticleState.blue);
            rowAvailable[1] = true;
            ParticleManager.instance.showRowParticles(1);
            ParticleManager.instance.showAreaParticles(2, CardParticleState.blue);
            rowAvailable[2] = true;
            ParticleManager.instance.showRowParticles(2);
            ParticleManager.instance.showAreaParticles(4, CardParticleState.blue);
            rowAvailable[3] = true;
            ParticleManager.instance.showRowParticles(3);
            ParticleManager.instance.showAreaParticles(5, CardParticleState.blue);

            place = Place.row;
            trigger = Trigger.commMove;
        }
    }

    // * PreActivate se triggerea cuando se pone la Lasting Effect Card, aprovechamos este importante hook para ponerle a la carta sus propiedades necesarias
    // * Acá decide todas las cosas necesarias en el Lasting Effect, como las animaciones, el tipo de trigger, etc. etc
    public override void PreActivateActions()
    {
        // Here currentRow is a board row (1, 2, 4 or 5), which maps to slot 0–3. If that slot is
        // occupied, this card switches to removing the existing effect instead of applying its
        // own. Any other row value leaves trigger and addValue unchanged.
        switch (currentRow)
        {
            case 1:
                if (FactionManager.instance.rowEffectsCards[0] != null)
                {
                    trigger = Trigger.removeRowEffect;
                }
                else
                {
                    trigger = Trigger.commMove;
                    // Sign rule: on rows 1 and 2, the local player being the owner means +5, and
                    // on rows 4 and 5 the test is inverted. So a card the local player places
                    // gives +5 on rows 1–2 and −5 on rows 4–5, and an opponent's card gives the
                    // reverse.
                    if (ownerName == PlayerData.instance.localPlayer.playerName)
                    {
                        addValue = true;
                        Debug.Log("Nombre igual: " + (ownerName == PlayerData.instance.localPlayer.playerName) + " // Ubicación: " + currentRow + " >>> AddValue: " + addValue);
                    }
                    else
                    {
                        addValue = false;
                    }
                }
                break;
            case 2:
                if (FactionManager.instance.rowEffectsCards[1] != null)
                {
                    trigger = Trigger.removeRowEffect;
                }  
                else
                {
                    trigger = Trigger.commMove;
                    if (ownerName == PlayerData.instance.localPlayer.playerName)
                    {
                        addValue = true;
                    }
                    else
                    {
                        addValue = false;
                    }
                }
                break;
            case 4:
                if (FactionManager.instance.rowEffectsCards[2] != null)
                {
                    trigger = Trigger.removeRowEffect;
                }
                else
                {
                    trigger = Trigger.commMove;
                    // This is inverted relative to rows 1 and 2, so the local player's card
                    // subtracts here.
                    if (ownerName == PlayerData.instance.localPlayer.playerName)
                    {
                        addValue = false;
                    }
                    else
                    {
                        addValue = true;
                    }
                }
                break;
            case 5:
                if (FactionManager.instance.rowEffectsCards[3] != null)
                {
                    trigger = Trigger.removeRowEffect;
                }
                else
                {
                    trigger = Trigger.commMove;
                    if (ownerName == PlayerData.instance.localPlayer.playerName)
                    {
                        addValue = false;
                    }
                    else
                    {
                        addValue = true;
                    }
                }
                break;
        }
    }

    // * RowEffectRemoveEffect() se triggerea para sacar un Row Effect que ya estaba, se implementa siempre igual para todas las cartas simplemente
    public override void RowEffectRemoveEffect()
    {
        // Setup runs once. inProcess is set but never cleared in this method, so later calls only
        // advance the queued removal. It dereferences the slot's card and relies on
        // PreActivateActions having picked this trigger only when the slot was filled.
        if (!inProcess)
        {
            inProcess = true;
            switch (currentRow)
            {
                case 1:
                    AIActions.Add(new AIRowEffectRemove(FactionManager.instance.rowEffectsCards[0].gameObject));
                    break;
                case 2:
                    AIActions.Add(new AIRowEffectRemove(FactionManager.instance.rowEffectsCards[1].gameObject));
                    break;
                case 4:
                    AIActions.Add(new AIRowEffectRemove(FactionManager.instance.rowEffectsCards[2].gameObject));
                    break;
                case 5:
                    AIActions.Add(new AIRowEffectRemove(FactionManager.instance.rowEffectsCards[3].gameObject));
                    break;
            }
        }
        // While the removal action is pending, it is driven one step per call. Once AIActions is
        // empty, the score display is refreshed and the head of GameManager.pendingActions is
        // removed, so that queue must not be empty at this point.
        if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            CardManager.instance.UpdateScoreUI();
            GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[0]);
        }
    }


    // * RowEffectMove() se triggerea después de poner el Row Effect, para mover las cartas necesarias antes de removerlo, no se define una implementación ya que es diferente para todos, pero va algo así
    public override void RowEffectMove()
    {
        // Unlike the removal path, inProcess is reset at the end of the scan, so every call
        // rescans the row. The status check below stops the effect from stacking while still
        // letting cards that arrive later receive it.
        if (!inProcess)
        {
            inProcess = true;

            // currentRow is used directly as an index into cardsOnBoard here, so it must hold the
            // board row (1, 2, 4 or 5), not the slot index that ReturnValue writes.
            for (int i = 0; i < CardManager.instance.cardsOnBoard[currentRow].Count; i++)
            {
                CommunityCard commCard = CardManager.instance.cardsOnBoard[currentRow][i].GetComponent<CommunityCard>();
                CommCardStatusManager commCardSM = commCard.GetComponent<CommCardStatusManager>();
                if (commCard.properties.cardColor == colorToAffect1 || commCard.properties.cardColor == colorToAffect2)
                {
                    // A card carries at most one status from this effect: any status whose
                    // fatherCard is this card marks the card as already affected.
                    bool alreadyExists = false;
                    Debug.Log(commCard.properties.cardName + " es del color " + commCard.properties.cardColor);
                    foreach (CommCardStatus status in commCardSM.statusList)
                    {
                        if (status.fatherCard == this)
                        {
                            alreadyExists = true;
                        }
                    }
                    if (!alreadyExists)
                    {
                        Debug.Log(commCard.properties.cardName + " no tiene el status, valía " + commCard.properties.value);
                        // Example: with addValue false, a matching card receives an
                        // AddToValueStatus of −5, and ModifyCardValue is then called so the card's
                        // value reflects its status list.
                        if (addValue)
                        {
                            commCardSM.statusList.Add(new AddToValueStatus(this, 5f));
                        }
                        else
                        {
                            commCardSM.statusList.Add(new AddToValueStatus(this, -5f));
                        }
                        commCardSM.ModifyCardValue();
                        Debug.Log(commCard.properties.cardName + " ahora sí tiene el status, vale " + commCard.properties.value);
                    }
                }
            }

            CardManager.instance.UpdateScoreUI();

            inProcess = false;
        }

        // When no AI action is pending, the effect removes itself from rowEffectsPlaying and
        // checks whether the turn has ended. The statuses it added stay on the cards.
        if (AIActions.Count > 0)
        {
            Debug.Log(AIActions[0]);
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            FactionManager.instance.rowEffectsPlaying.Remove(this);
            AIAction.CheckIfTurnEnded();
        }
    }

    public override void IAPlaceCard()
    {
        // Both player names passed to the placement are the opponent's. At this point currentRow
        // holds the slot index chosen by ReturnValue, not a board row.
        string enemyPlayerName = PlayerData.instance.oponentPlayer.playerName;
        if (trigger == Trigger.removeRowEffect)
        {
            // The action is inserted at index 0 so it runs before anything already queued. It
            // reads the card in slot currentRow to get the id and owner of the effect to remove.
            GameManager.instance.pendingActions.Insert(0, new RemoveLECAction(FactionManager.instance.rowEffectsCards[currentRow].cardID, FactionManager.instance.rowEffectsCards[currentRow].ownerName));
        }
        else
        {
            // Maps the slot index back to a board row: 0→1, 1→2, 2→4, 3→5. Any other value leaves
            // 0.
            int intToRow = 0;
            switch (currentRow)
            {
                case 0:
                    intToRow = 1;
                    break;
                case 1:
                    intToRow = 2;
                    break;
                case 2:
                    intToRow = 4;
                    break;
                case 3:
                    intToRow = 5;
                    break;
            }
            GameManager.instance.pendingActions.Insert(0, new PlaceLECAction(cardID, intToRow, enemyPlayerName, enemyPlayerName));
        }
    }

    public override void ReturnValue()
    {
        // An empty slot scores at least 0, which beats this starting value. A later slot replaces
        // the best only on a strictly higher score, so ties keep the earlier slot.
        int value = -100;
        int auxValue = 0;
        for (int i = 0; i < 4; i++)
        {
            auxValue = 0;
            int auxRow = 0;
            // ! Cambiamos la fila misma a la que necesitamos para la lista de cartas
            switch (i)
            {
                case 0:
                    auxRow = 1;
                    break;
                case 1:
                    auxRow = 2;
                    break;
                case 2:
                    auxRow = 4;
                    break;
                case 3:
                    auxRow = 5;
                    break;
            }

            // An occupied slot is scored only when its currentOwner equals the local player's
            // name; otherwise it is skipped. The score is 9 + (10 − 2·round)·2, which falls as
            // rounds pass: round 1 gives 9 + 16 = 25 and round 3 gives 9 + 8 = 17.
            if (FactionManager.instance.rowEffectsCards[i] != null)
            {
                if (FactionManager.instance.rowEffectsCards[i].currentOwner == PlayerData.instance.localPlayer.playerName)
                {
                    auxValue = 9;
                    auxValue += (10 - GameManager.instance.round * 2) * 2;
                    if (auxValue > value)
                    {
                        trigger = Trigger.removeRowEffect;
                        removingEffect = true;
                        currentRow = i;
                        value = auxValue;
                    }
                }
            }
            else
            {
                // An empty slot scores five points per card of either color in the matching board
                // row. Example: two cards of colorToAffect1 and one of colorToAffect2 score (2 +
                // 1) × 5 = 15.
                Debug.Log("Entro aca");
                List<CommunityCard> listToPass1 = CardManager.instance.GetCardsFromColorInRange(auxRow, auxRow, colorToAffect1);
                List<CommunityCard> listToPass2 = CardManager.instance.GetCardsFromColorInRange(auxRow, auxRow, colorToAffect2);
                auxValue = (listToPass1.Count + listToPass2.Count) * 5;
                Debug.Log("Cantidad de cartas: " + (listToPass1.Count + listToPass2.Count) + " | Value: " + auxValue);
                if (auxValue > value)
                {
                    trigger = Trigger.commMove;
                    removingEffect = false;
                    currentRow = i;
                    value = auxValue;
                }
            }
        }
        Debug.Log("ROW ELEGIDA: " + currentRow + " VALUE: " + value);
        // currentRow keeps the winning slot even if this card loses to the AI's current best. The
        // card becomes the AI's choice only when its value is strictly higher.
        if (value > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionCardRow = currentRow;
            AIPlayerNew.instance.bestFactionValue = value;
        }
    }
}
