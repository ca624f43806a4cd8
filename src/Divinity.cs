/*
 * Faction card that lets the player kill up to four cards from row 3, one selection at a time,
 * then revives two random afterlife cards, with a third revive if either revived card had value
 * below 3. Each stage is queued only when the actions queue is empty, and a completed selection
 * turns into a kill request queued behind the selection action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class Divinity : FactionCard
{
    /// <summary>
    /// Counts 6 down to 3 each offer a kill selection, 2 and 1 each revive, and 0 moves on to the
    /// optional extra revive.
    /// </summary>
    int actionsLeft = 6;
    /// <summary>
    /// Set by either of the two revives.
    /// </summary>
    bool resurrectAdditional = false;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            // The selection is treated as made once a card is selected while a CommSelectAction
            // heads the queue; the kill is appended so it runs after the selection action.
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0) actions[0].CustomUpdate();
        }
        else if (actionsLeft > 2)
        {
            actionsLeft--;

            List<CommunityCard> killCards = new List<CommunityCard>();
            foreach (GameObject go in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                // Every row 3 card is offered, with no protection or frozen filter; an empty row
                // skips that selection.
                killCards.Add(commCard);
            }

            if (killCards.Count > 0)
            {
                actions.Add(new CommSelectAction(killCards, "KILL"));
            }
        }
        else if (actionsLeft > 0)
        {
            actionsLeft--;

            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                int cardIndex = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard r_card = CardManager.instance.afterlifeCards[cardIndex].GetComponent<CommunityCard>();
                if (r_card.properties.value < 3) resurrectAdditional = true;
                actions.Add(new CardReviveRequest(r_card, 1));
            }
        }
        else if (resurrectAdditional)
        {
            resurrectAdditional = false;

            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                int cardIndex = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard r_card = CardManager.instance.afterlifeCards[cardIndex].GetComponent<CommunityCard>();
                actions.Add(new CardReviveRequest(r_card, 2));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
