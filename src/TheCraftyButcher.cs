/*
 * Draws two faction cards from the opponent, lets the local player pick one of the two recorded
 * cards, and plays it. A lasting effect card first asks for a row and is placed through
 * PlaceLastingEffectRequest. Any other card is inserted at once through InsertFactionCardRequest.
 * On both paths, removal requests are queued for each recorded ID that was not picked. The pick is
 * handled while the selection action is at the front of the queue; the placement happens on the
 * next empty-queue frame.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class TheCraftyButcher : FactionCard
{
    /// <summary>
    /// IDs of the first two cards in P2FactionDeck, read on the first call before either draw runs.
    /// </summary>
    string card1;
    string card2;
    LastingEffectCard selectedLEC;

    int actionsLeft = 3;
    /// <summary>
    /// -1 means no row has been picked yet.
    /// </summary>
    int selectedRow = -1;


    public TheCraftyButcher() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            card1 = FactionManager.instance.P2FactionDeck[0].cardID;
            card2 = FactionManager.instance.P2FactionDeck[1].cardID;
        }
        else if (actions.Count > 0)
        {
            ParticleManager.instance.clearAreaParticles();
            ParticleManager.instance.clearRowParticles();

            if (actions[0].GetType() == typeof(SelectFromHand))
            {
                SelectFromHand select = (SelectFromHand)actions[0];
                if (select.selectedCard != null)
                {
                    // IsSubclassOf is false for the base type itself, so only types derived from
                    // LastingEffectCard take this branch.
                    if (select.selectedCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                    {
                        selectedLEC = (LastingEffectCard)select.selectedCard;

                        int[] rows = selectedLEC.GetPossibleRows();
                        actions.Add(new SelectRow(rows));

                        select.FinishSelection();
                        
                    }
                    else
                    {
                        // Added to GameManager's pending actions rather than this card's queue,
                        // and this card then finishes right away.
                        GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(select.selectedCard.cardID, false));

                        // These removal requests go onto the selected card's own action list. The
                        // ID that matches the selection is skipped.
                        if (select.selectedCard.cardID != card1) { select.selectedCard.actions.Add(new RemoveCardFromHandRequest(card1, PlayerData.instance.localPlayer.playerName)); }
                        if (select.selectedCard.cardID != card2) { select.selectedCard.actions.Add(new RemoveCardFromHandRequest(card2, PlayerData.instance.localPlayer.playerName)); }

                        select.FinishSelection();
                        FinishAllCardActions();
                    }
                }
            }
            else if (actions[0].GetType() == typeof(SelectRow))
            {
                SelectRow select = (SelectRow)actions[0];
                // The row stays pending until pickedRow is no longer -1.
                if (select.pickedRow != -1) { selectedRow = select.pickedRow; select.FinishSelection(); }
            }

            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            if (actionsLeft > 1)
            {
                actionsLeft--;
                actions.Add(new FactDrawRequest(PlayerData.instance.oponentPlayer.playerName, PlayerData.instance.localPlayer.playerName));
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;

                List<string> cardsIDs = new List<string>();
                cardsIDs.Add(card1);
                cardsIDs.Add(card2);
                actions.Add(new SelectFromHand(PlayerData.instance.localPlayer.playerName, cardsIDs, "SELECT"));
            }
            else if (actionsLeft == 0)
            {
                // Both fields are set only after a lasting effect card and its row were picked.
                // Otherwise this step finishes the card.
                if (selectedRow != -1 && selectedLEC != null)
                {
                    selectedLEC.CustomStart();
                    selectedLEC.CheckPossibleRows();

                    ParticleManager.instance.clearAreaParticles();

                    GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(selectedLEC.cardID, selectedRow, false));
                    
                    if (card1 != selectedLEC.cardID)
                    {
                        actions.Add(new RemoveCardFromHandRequest(card1, PlayerData.instance.localPlayer.playerName));
                    }
                    if (card2 != selectedLEC.cardID)
                    {
                        actions.Add(new RemoveCardFromHandRequest(card2, PlayerData.instance.localPlayer.playerName));
                    }
                    
                    // Reset so that the next empty-queue frame, after the removals have run,
                    // reaches the finishing branch.
                    selectedLEC = null;
                    selectedRow = -1;
                }
                else { FinishAllCardActions(); }
            }
        }
    }
}
