/*
 * Swaps one of the two recorded deck cards with an opponent card. The first call records the two
 * cards at the front of the deck. Empty-queue frames then queue the draws, a choice among the
 * recorded cards, and a choice among the unprotected, unfrozen cards in board rows 4 and 5. The
 * first pick is held in pickedCard and the second triggers SwapCommCardsRequest.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TheCantor : FactionCard
{
    CommunityCard pickedCard;
    List<CommunityCard> drawnCards;
    List<CommunityCard> opponentCards;

    /// <summary>
    /// Countdown: 4 and 3 each queue a draw of 2, 2 offers the drawn cards, 1 offers the opponent
    /// cards, and 0 finishes.
    /// </summary>
    int actionsLeft = 4;

    public TheCantor() { }


    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            drawnCards = new List<CommunityCard>();
            opponentCards = new List<CommunityCard>();
            drawnCards.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
            drawnCards.Add(CardManager.instance.deckCards[1].GetComponent<CommunityCard>());
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                ((CommSelectAction)actions[0]).FinishSelection();

                if (pickedCard == null) { pickedCard = (CommunityCard)CardManager.instance.selectedCard; }
                else
                {
                    CommunityCard card = (CommunityCard)CardManager.instance.selectedCard;
                    actions.Add(new SwapCommCardsRequest(pickedCard, card));
                }

                CardManager.instance.selectedCard = null;
            }

            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            // True for both 4 and 3, so the draw request is queued on two separate frames.
            if (actionsLeft > 2)
            {
                actionsLeft--;
                actions.Add(new CommDrawRequestAction(2, "null"));
            }
            else if (actionsLeft == 2)
            {
                actionsLeft--;

                opponentCards = new List<CommunityCard>();
                for (int i = 4; i < 6; i++)
                {
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comm = card.GetComponent<CommunityCard>(); 
                        if (!comm.statusManager.allyProtected && !comm.statusManager.frozen)
                        {
                            opponentCards.Add(comm);
                        }
                    }
                }

                // With no opponent card to swap with, the extra decrement skips step 1 and the
                // next empty frame finishes.
                if (opponentCards.Count > 0) { actions.Add(new CommSelectAction(drawnCards, "SWAP", true)); }
                else { actionsLeft--; }
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;
                // Skipped when the player passed on the first choice. opponentCards is the list
                // gathered at step 2.
                if (!skippedAction) { actions.Add(new CommSelectAction(opponentCards, "SWAP", false)); }
            }
            else { FinishAllCardActions(); }
        }
    }
}
