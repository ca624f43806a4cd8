/*
 * Runs as a frame-driven state machine. The first call records three faction cards: the first two
 * of P1FactionDeck and the first of P2FactionDeck. Later calls either advance the front queued
 * action or, once the queue is empty, queue the next step. The actionsLeft countdown orders the
 * steps: two draws for the local player from their own deck, one draw from the opponent, a hand
 * selection among the recorded cards, then two removals of the cards not chosen.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class SleightOfHand : FactionCard
{
    List<FactionCard> drawnCards;
    FactionCard selectedCard;

    /// <summary>
    /// Step counter, read only when the queue is empty: 6 and 5 draw, 4 draws from the opponent, 3
    /// selects, 2 and 1 remove, and 0 finishes.
    /// </summary>
    int actionsLeft = 6;

    public SleightOfHand() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            drawnCards = new List<FactionCard>();
            // Captured before any draw request runs, so these are the cards at the front of the
            // decks when this card starts.
            drawnCards.Add(FactionManager.instance.P1FactionDeck[0]);
            drawnCards.Add(FactionManager.instance.P1FactionDeck[1]);
            drawnCards.Add(FactionManager.instance.P2FactionDeck[0]);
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
                    // Kept for the removal steps. Until a card is chosen, the selection action
                    // keeps being updated below.
                    selectedCard = select.selectedCard;
                    select.FinishSelection();
                }
            }

            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                switch (actionsLeft)
                {
                    case 6:
                    case 5:
                        actions.Add(new FactDrawRequest(PlayerData.instance.localPlayer.playerName, PlayerData.instance.localPlayer.playerName));
                        break;
                    case 4:
                        actions.Add(new FactDrawRequest(PlayerData.instance.oponentPlayer.playerName, PlayerData.instance.localPlayer.playerName));
                        break;
                    case 3:
                        List<string> cardsIDs = new List<string>();
                        foreach (FactionCard card in drawnCards) { cardsIDs.Add(card.cardID); }
                        actions.Add(new SelectFromHand(PlayerData.instance.localPlayer.playerName, cardsIDs, "SELECT"));
                        break;
                    case 2:
                    case 1:
                        if (selectedCard != null)
                        {
                            FactionCard toRemoveCard = null;
                            // Picks the last card in the list that is not the chosen one. With [A,
                            // B, C] and B chosen, step 2 removes C and step 1 then removes A,
                            // leaving only B.
                            foreach (FactionCard card in drawnCards)
                            {
                                if (card != selectedCard) { toRemoveCard = card; }
                            }

                            if (toRemoveCard != null)
                            {
                                drawnCards.Remove(toRemoveCard);
                                actions.Add(new RemoveCardFromHandRequest(toRemoveCard.cardID, PlayerData.instance.localPlayer.playerName));
                            }
                        }
                        break;
                }
                // Decremented even when nothing was queued, such as steps 2 and 1 with no
                // selection, so the countdown always reaches 0 and finishes.
                actionsLeft--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
