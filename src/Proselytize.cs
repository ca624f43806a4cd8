/*
 * A faction card that draws a faction card for the local player and then lets them play the card
 * that was on top of P1FactionDeck when it started. actionsLeft runs the steps in order. First
 * comes a FactDrawRequest, then a SelectFromHand limited to that card's id. Last comes either
 * placement of a lasting effect on a chosen row or insertion of any other faction card.
 */
using System.Collections.Generic;
using UnityEngine;

public class Proselytize : FactionCard
{
    private int actionsLeft = 2;
    private string card1;
    private LastingEffectCard selectedLEC;
    private int selectedRow = -1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            // Captured before the draw is queued, so the later hand selection is limited to this
            // one card id.
            card1 = FactionManager.instance.P1FactionDeck[0].cardID;
        }
        else if (actions.Count > 0)
        {
            // Area and row particles are cleared on every call while an action is pending.
            ParticleManager.instance.clearAreaParticles();
            ParticleManager.instance.clearRowParticles();
            if (actions[0].GetType() == typeof(SelectFromHand))
            {
                SelectFromHand action = (SelectFromHand)actions[0];
                if (action.selectedCard != null)
                {
                    // IsSubclassOf is true only for derived types. Lasting effect cards therefore
                    // go through a row choice built from their possible rows, while anything else
                    // is inserted at once and the card finishes.
                    if (action.selectedCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                    {
                        selectedLEC = (LastingEffectCard)action.selectedCard;
                        int[] rows = selectedLEC.GetPossibleRows();
                        actions.Add(new SelectRow(rows)); 
                        action.FinishSelection();
                    }
                    else
                    {
                        GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(action.selectedCard.cardID, false));
                        action.FinishSelection();
                        FinishAllCardActions();
                    }
                    
                }
            }
            else if(actions[0].GetType() == typeof(SelectRow))
            {
                SelectRow action = (SelectRow)actions[0];
                // pickedRow stays -1 until the player chooses, so the row is stored only once a
                // choice exists.
                if(action.pickedRow != -1)
                {
                    selectedRow = action.pickedRow;
                    action.FinishSelection();
                }

            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (actionsLeft > 1)
        {
            actionsLeft--;
            actions.Add(new FactDrawRequest(PlayerData.instance.localPlayer.playerName, PlayerData.instance.localPlayer.playerName));
            
        }
        else if (actionsLeft == 1)
        {
            actionsLeft--;
            List<string> passList = new List<string>();
            passList.Add(card1);
            actions.Add(new SelectFromHand(PlayerData.instance.localPlayer.playerName, passList, "SELECT"));
        }
        else if(actionsLeft == 0)
        {
            // With both a card and a row chosen, the lasting effect is started, its possible rows
            // are checked, and its placement is queued. Clearing both fields makes the next call
            // finish the card. If either is missing, for example when no row was picked, the card
            // finishes directly.
            if(selectedRow != -1 && selectedLEC != null)
            {
                selectedLEC.CustomStart();
                selectedLEC.CheckPossibleRows();
                ParticleManager.instance.clearAreaParticles();
                GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(selectedLEC.cardID, selectedRow, false));
                selectedLEC = null;
                selectedRow = -1;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
