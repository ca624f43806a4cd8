/*
 * Pulls a random non-legendary faction card other than itself from either discard pile, spawns a
 * copy for the current owner, and lets the local player pick that copy from hand. A picked lasting
 * effect card then needs a row choice and is placed there with a PlaceLastingEffectRequest. Any
 * other pick is inserted with an InsertFactionCardRequest, and the card finishes at once.
 * actionsLeft steps 2 → 1 → 0, and the copy's ID, the chosen lasting effect card and the chosen
 * row are carried between steps in fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class Refaction : FactionCard
{
    private int actionsLeft = 2;
    /// <summary>
    /// Empty until the spawn action reports the copy's ID; stays empty if nothing was spawned.
    /// </summary>
    private string card1 = string.Empty;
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
        else
        {
            if(actions.Count > 0)
            {
                // Area and row particles are cleared on every tick while any action is pending.
                ParticleManager.instance.clearAreaParticles();
                ParticleManager.instance.clearRowParticles();
                if(actions[0].GetType() == typeof(SpawnFactionCardAction))
                {
                    SpawnFactionCardAction action = (SpawnFactionCardAction)actions[0];
                    // The copy's ID is read only at the spawn action's fifth process tick, while
                    // it is in process.
                    if(action.inProcess && action.processTicks == 5)
                    {
                        card1 = action.spawnedCopy.cardID;
                    }
                }
                else if(actions[0].GetType() == typeof(SelectFromHand))
                {
                    SelectFromHand action = (SelectFromHand)actions[0];
                    if(action.selectedCard != null)
                    {
                        // IsSubclassOf is false for the base LastingEffectCard type itself, so
                        // only derived types take the row path.
                        if(action.selectedCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                        {
                            selectedLEC = (LastingEffectCard)action.selectedCard;
                            int[] possiblerows = selectedLEC.GetPossibleRows();
                            // The row selection is appended behind the hand selection and offers
                            // only the rows the card reports as possible.
                            actions.Add(new SelectRow(possiblerows));
                            action.FinishSelection();
                        }
                        else
                        {
                            //Random card that's not a legendary
                            GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(action.selectedCard.cardID));
                            // This path hands the insert to the game's pending actions and ends
                            // the card immediately, skipping the row and placement steps.
                            action.FinishSelection();
                            FinishAllCardActions();
                        }
                    }
                }
                else if(actions[0].GetType() == typeof(SelectRow))
                {
                    SelectRow action = (SelectRow)actions[0];
                    // -1 means no row has been picked yet, so the action is polled every tick
                    // until one is.
                    if(action.pickedRow != -1)
                    {
                        selectedRow = action.pickedRow;
                        action.FinishSelection();
                    }
                }
                if(actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
                return;
            }

            //Shuffle from discard pile a random card
            if(actionsLeft > 1)
            {
                actionsLeft--;
                List<FactionCard> pulledCards = new List<FactionCard>();
                foreach(FactionCard card in FactionManager.instance.p1Discard)
                {
                    if(card.rarity != Rarities.legendary && card != this) 
                    {
                        pulledCards.Add(card);
                    }
                }
                foreach(FactionCard card in FactionManager.instance.p2Discard)
                {
                    if(card.rarity != Rarities.legendary && card != this) 
                    {
                        pulledCards.Add(card);
                    }
                }

                if (pulledCards.Count > 0)
                {
                    // Both discard piles are pooled, so each eligible card has the same chance of
                    // being picked.
                    int r = Random.Range(0, pulledCards.Count);
                    string a = pulledCards[r].cardID;
                    actions.Add(new SpawnFactionCardRequest(a, currentOwner));
                }
            }
            else if(actionsLeft == 1)
            {
                actionsLeft--;
                // Without a spawned copy the selection is skipped, and the next idle tick
                // finishes.
                if(card1 != string.Empty)
                {
                    List<string> cards = new List<string>();
                    
                    cards.Add(card1);
                    actions.Add(new SelectFromHand(PlayerData.instance.localPlayer.playerName, cards, "SELECT"));
                }
            }
            else if(actionsLeft == 0)
            {
                if(selectedRow != -1 && selectedLEC != null)
                {
                    // The lasting effect card is started and its rows rechecked before the
                    // placement is queued; both fields are then reset so the next idle tick
                    // reaches FinishAllCardActions.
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
}
