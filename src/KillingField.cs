/*
 * Plays a three-step kill, with each step queued only when the action list is empty. First the
 * player picks an unprotected card from cardsOnBoard lists 2 and 4. Next the player picks one from
 * lists 1 and 5. Last, the highest-value unprotected card in list 2 is killed without any input.
 * Because steps wait for the list to drain, each selection and its kill request finish before
 * actionsLeft moves on to the next step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillingField : FactionCard
{
    /// <summary>
    /// Counts down from 3. The values 3, 2 and 1 pick the step, and 0 finishes the card.
    /// </summary>
    int actionsLeft = 3;

    public override void CustomUpdate()
    {
        // The first frame only clears particles and the selection; the first step is queued on the
        // next frame.
        if (!inProcess)
        {

            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {

            // When the player picks during a selection, the selection is finished and a kill
            // request for the chosen card is appended. Only the head action is ticked, so the kill
            // runs after the actions ahead of it leave the list.
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();

                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                // Clearing the pick stops this branch from queuing a second kill request on the
                // next frame.
                CardManager.instance.selectedCard = null;



            }
            actions[0].CustomUpdate();

        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            // Since actionsLeft starts at 3, this branch is taken only on the first step.
            if (actionsLeft > 2)
            {
                actionsLeft--;

                List<CommunityCard> possibleCards = new List<CommunityCard>();
                foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }

                foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }

                // With no candidates nothing is queued, and the next idle frame goes straight on
                // to the next step.
                if (possibleCards.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleCards, "KILL"));
                }
            }
            else if (actionsLeft == 2)
            {
                actionsLeft--;
                List<CommunityCard> possibleCards = new List<CommunityCard>();
                foreach (GameObject card in CardManager.instance.cardsOnBoard[1])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }

                foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }

                if (possibleCards.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleCards, "KILL"));
                }
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;
                CommunityCard worstCard = null;
                // Starting at -200 lets any card valued above that qualify. The comparison is
                // strict, so a tie keeps the card found first.
                int worstValue = -200;
                foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected && communityCard.properties.value > worstValue)
                    {
                        worstValue = communityCard.properties.value;
                        worstCard = communityCard;
                    }
                }

                // worstCard is still null when list 2 holds no unprotected card, and then this
                // step kills nothing.
                if (worstCard != null)
                {
                    actions.Add(new CardKillRequest(worstCard.cardID));
                }

            }
            else
            {
                FinishAllCardActions();
            }
        }

    }

}
