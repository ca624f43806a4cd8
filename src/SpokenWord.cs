/*
 * Lets the local player lower up to three different cards in board row 4 by 5 each, with one
 * selection per round. Each empty-queue frame spends a round and, unless a selection was skipped,
 * offers the unprotected cards not yet picked. A pick queues a value change of -5 and is
 * remembered in modifiedCards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpokenWord : FactionCard
{
    /// <summary>
    /// Cards already reduced. They are excluded from later rounds, so no card is picked twice.
    /// </summary>
    List<CommunityCard> modifiedCards;

    int actionsLeft = 3;
    public SpokenWord() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            modifiedCards = new List<CommunityCard>();

            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                ((CommSelectAction)actions[0]).FinishSelection();

                CommunityCard card = (CommunityCard)CardManager.instance.selectedCard;
                actions.Add(new CommValueAddRequest(card, this, -5));

                modifiedCards.Add(card);

                CardManager.instance.selectedCard = null;
            }

            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                // Spent before skippedAction is checked, so a skip or an empty candidate list
                // still uses up a round.
                actionsLeft--;

                if (!skippedAction)
                {
                    List<CommunityCard> cards = new List<CommunityCard>();
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
                    {
                        CommunityCard comm = card.GetComponent<CommunityCard>();
                        if (!comm.statusManager.allyProtected && !modifiedCards.Contains(comm)) { cards.Add(comm); }
                    }

                    if (cards.Count > 0) { actions.Add(new CommSelectAction(cards, "REDUCE", true)); }
                }
                
            }
            else { FinishAllCardActions(); }
        }
    }
}
