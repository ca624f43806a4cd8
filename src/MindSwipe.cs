/*
 * Draws two faction cards for the local player, then lets the player pick one of the two cards
 * that headed P1FactionDeck when the effect started. If the pick is a lasting effect card, the
 * player next chooses a row and the card is placed there. Any other pick is inserted through an
 * InsertFactionCardRequest, and the effect ends. Both the placement and the insertion are added to
 * GameManager's pendingActions, not to this card's own queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MindSwipe : FactionCard
{
    string card1;
    string card2;

    LastingEffectCard selectedLEC;

    int actionsLeft = 3;
    int selectedRow = -1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            // The IDs are taken before any draw is queued, so they refer to the first two entries
            // as they stood at the start.
            card1 = FactionManager.instance.P1FactionDeck[0].cardID;
            card2 = FactionManager.instance.P1FactionDeck[1].cardID; 
        }
        else
        {
            if (actions.Count > 0)
            {
                // Row and area highlights are cleared on every call while an action is pending.
                ParticleManager.instance.clearAreaParticles();
                ParticleManager.instance.clearRowParticles();

                if (actions[0].GetType() == typeof(SelectFromHand))
                {
                    SelectFromHand selectAction = (SelectFromHand)actions[0];

                    if (selectAction.selectedCard != null)
                    {
                        // IsSubclassOf is false for the exact LastingEffectCard type, so only
                        // derived cards take the row path.
                        if (selectAction.selectedCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                        {
                            selectedLEC = (LastingEffectCard)selectAction.selectedCard;

                            int[] possibleRows = selectedLEC.GetPossibleRows();

                            actions.Add(new SelectRow(possibleRows));
                            selectAction.FinishSelection();
                        }
                        else
                        {
                            GameManager.instance.pendingActions.Add(new InsertFactionCardRequest(selectAction.selectedCard.cardID, false));
                            selectAction.FinishSelection();

                            FinishAllCardActions();
                        }
                    }
                }
                else if (actions[0].GetType() == typeof(SelectRow))
                {
                    SelectRow rowAction = (SelectRow)actions[0];

                    // A value of -1 means no row has been picked yet, and selectedRow uses the
                    // same value to mark itself as empty.
                    if (rowAction.pickedRow != -1)
                    {
                        selectedRow = rowAction.pickedRow;
                        rowAction.FinishSelection();
                    }
                }


                //IMPORTANT TO ADD ACTIONS THAT WILL BE DONE LATER!!!
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                // actionsLeft goes from 3 to 2 and then from 2 to 1 here, which gives two draws
                // before the hand selection.
                if (actionsLeft > 1)
                {
                    actionsLeft--;

                    actions.Add(new FactDrawRequest(PlayerData.instance.localPlayer.playerName, PlayerData.instance.localPlayer.playerName));
                }
                else if (actionsLeft == 1)
                {
                    actionsLeft--;

                    List<string> cards = new List<string>();
                    cards.Add(card1);
                    cards.Add(card2);

                    actions.Add(new SelectFromHand(PlayerData.instance.localPlayer.playerName, cards, "SELECT"));
                }
                else if (actionsLeft == 0)
                {
                    // Placement runs only once because both fields are reset afterwards, so the
                    // next call with an empty queue ends the effect. The effect also ends here
                    // when no lasting effect card or no row was chosen.
                    if (selectedRow != -1 && selectedLEC != null)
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
    }
}
