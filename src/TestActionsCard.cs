/*
 * Runs two independent action flows. RECUpdate works on the round-effect list and acts only when
 * the current list is FacPhSt1: it offers the unprotected cards in board row 3 for one kill, then
 * hands control back with RoundEffectManager's mode. CustomUpdate offers the unprotected, unfrozen
 * cards in board row 2, keeps the chosen card, and applies a value change to it before finishing.
 */
using System.Collections.Generic;

using UnityEngine;

public class TestActionsCard : RoundEffectCard
{
    CommunityCard cardSelected;
    int stuffLeft = 2;

    public TestActionsCard() { }


    public override void RECUpdate()
    {
        // Refreshes currentList first. If the result is any other list, this call does nothing.
        UpdateCurrentList();
        if (currentList == actionsLists.FacPhSt1)
        {
            if (!currentList.inProcess)
            {
                currentList.inProcess = true;
                // One selection round for this list. This counter belongs to the list and is
                // separate from the card's own stuffLeft.
                currentList.stuffLeft = 1;
            }
            else if (currentList.actions.Count > 0)
            {
                if (currentList.actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;

                    ((CommSelectAction)currentList.actions[0]).FinishSelection();

                    // The kill targets the selected card by its ID and is queued behind the
                    // selection action.
                    currentList.actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;
                }

                if (currentList.actions.Count > 0) { currentList.actions[0].CustomUpdate(); }
            }
            else
            {
                // Once no rounds remain and the queue is empty, completion is handed back with the
                // manager's current mode.
                if (currentList.stuffLeft > 0)
                {
                    currentList.stuffLeft--;

                    List<CommunityCard> cards = new List<CommunityCard>();
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                    {
                        CommunityCard comm = card.GetComponent<CommunityCard>();
                        if (!comm.statusManager.allyProtected) { cards.Add(comm); }
                    }

                    if (cards.Count > 0) { currentList.actions.Add(new CommSelectAction(cards, "KILL", false)); }
                }
                else { currentList.FinishActions(this, RoundEffectManager.instance.mode); }
            }
        }
    }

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
            if (actions.Count > 0)
            {
                // Any non-null selection ends the front action, whatever its type, by removing it
                // directly rather than through FinishSelection.
                if (CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;

                    actions.Remove(actions[0]);
                    cardSelected = (CommunityCard)CardManager.instance.selectedCard;
                    CardManager.instance.selectedCard = null;
                }

                if (actions.Count > 0) { actions[0].CustomUpdate(); }
            }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            // stuffLeft runs 2, then 1, then 0: select, change the value, finish.
            if (stuffLeft == 2)
            {
                stuffLeft--;

                List<CommunityCard> cards = new List<CommunityCard>();
                foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard comm = card.GetComponent<CommunityCard>();
                    if (!comm.statusManager.allyProtected && !comm.statusManager.frozen) { cards.Add(comm); }
                }

                if (cards.Count > 0) { actions.Add(new CommSelectAction(cards, "SWAP", false)); }
            }
            else if (stuffLeft == 1)
            {
                stuffLeft--;

                // Skipped when nothing was selected, for example when row 2 had no eligible card
                // and no selection was offered.
                if (cardSelected != null) { actions.Add(new CommValueChangeRequest(cardSelected, this, 47)); }
            }
            else { FinishAllCardActions(); }
        }
    }

}
