/*
 * Faction card that lets the player pick a card from the opponent's hand (P2Hand) and then either
 * places it as a lasting effect or queues it through InsertFactionCardRequest. A lasting-effect
 * pick leads to a row selection among its possible rows and then a PlaceLastingEffectRequest; any
 * other pick finishes the card at once. Each frame the head action's result is read before it
 * updates, and the chosen card and row are kept in selectedLEC and selectedRow.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class Blueburn : FactionCard
{
    private int actionsLeft = 1;
    /// <summary>
    /// -1 means no row chosen yet; set from SelectRow's pickedRow.
    /// </summary>
    private int selectedRow = -1;

    private LastingEffectCard selectedLEC;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
        }

        else if(actions.Count > 0)
        {
            ParticleManager.instance.clearAreaParticles();
            ParticleManager.instance.clearRowParticles();
            
            if(actions[0].GetType() == typeof(SelectFromHand))
            {
                SelectFromHand selectAction = (SelectFromHand)actions[0];
                if(selectAction.selectedCard != null)
                {
                    // Only subclasses of LastingEffectCard take the row path; the SelectRow action
                    // is appended behind the hand selection, which is finished here.
                    if(selectAction.selectedCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                    {
                        selectedLEC = (LastingEffectCard)selectAction.selectedCard;
                        int[] possibleRows = selectedLEC.GetPossibleRows();
                        actions.Add(new SelectRow(possibleRows));
                        selectAction.FinishSelection();
                    }
                    else
                    {
                        // Any other card goes to pendingActions and this card ends immediately,
                        // with no row step.
                        GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(selectAction.selectedCard.cardID, true));
                        selectAction.FinishSelection();
                        FinishAllCardActions();
                    }
                    
                }
            }
            else if(actions[0].GetType() == typeof(SelectRow))
            {
                SelectRow selectRowAction = (SelectRow)actions[0];
                // pickedRow stays -1 until the player chooses a row.
                if(selectRowAction.pickedRow != -1)
                {
                    selectedRow = selectRowAction.pickedRow;
                    selectRowAction.FinishSelection();
                }
            }

            if(actions.Count > 0)
                actions[0].CustomUpdate();
        }
        
        else if(actionsLeft > 0)
        {
            actionsLeft --;
            
            List<string> names = new List<string>();
            foreach (FactionCard item in FactionManager.instance.P2Hand)
            {
                names.Add(item.cardID);
            }

            actions.Add(new SelectFromHand(PlayerData.instance.oponentPlayer.playerName, names , "SELECT"));
        }

        else if(selectedRow != -1 && selectedLEC != null)
        {
            // Runs once both card and row are known; both are reset afterwards so the next idle
            // frame reaches FinishAllCardActions.
            selectedLEC.CustomStart();
            selectedLEC.CheckPossibleRows();
            ParticleManager.instance.clearAreaParticles();
            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(selectedLEC.cardID, selectedRow, true));

            selectedLEC = null;
            selectedRow = -1;
        }

        else
        {
            FinishAllCardActions();
        }
    }
}
