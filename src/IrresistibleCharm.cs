/*
 * Runs three drag steps on row 3 cards, each one queued only when the action queue is empty. The
 * first two steps offer every unprotected, unfrozen row 3 card and target row 2. The last step
 * offers only the lowest-valued such cards and targets row 4. Each step queues at most one
 * CommDragConsequence, and after the third step the card finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class IrresistibleCharm : FactionCard
{
    /// <summary>
    /// Counts down 3, 2, 1: values above 1 drag to row 2, and 1 drags to row 4.
    /// </summary>
    int movementsLeft = 3;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            // The first call only clears particles and the selected card; the steps start on the
            // next call.
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();

                if (movementsLeft > 0)
                {
                    if(movementsLeft > 1)
                    {
                        List<CommunityCard> cards = new List<CommunityCard>();
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                        {
                            CommunityCard commCard = card.GetComponent<CommunityCard>();
                            if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                            {
                                cards.Add(commCard);
                            }
                        }

                        // With no candidates nothing is queued, but the step still counts down, so
                        // that move is skipped.
                        if(cards.Count > 0)
                        {
                            int[] posibleMoves = new int[] { 2 };

                            actions.Add(new CommDragConsequence(cards, posibleMoves, false));
                        }
                    }
                    else
                    {
                        // Minimum search: a lower value clears the list and becomes the new
                        // minimum, and an equal value joins the list, so every card tied at the
                        // lowest value is offered. Example: values 3, 1, 1 leave the two cards
                        // worth 1.
                        int value = 5000;
                        List<CommunityCard> cards = new List<CommunityCard>();

                        foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                        {
                            CommunityCard commCard = card.GetComponent<CommunityCard>();
                            if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                            {
                                if (commCard.properties.value < value)
                                {
                                    cards.Clear();
                                    cards.Add(commCard);
                                    value = commCard.properties.value;
                                }
                                else if (commCard.properties.value == value)
                                {
                                    cards.Add(commCard);
                                }
                            }
                        }

                        if (cards.Count > 0)
                        {
                            int[] posibleMoves = new int[] { 4 };

                            actions.Add(new CommDragConsequence(cards, posibleMoves, false));
                        }
                    }

                    movementsLeft--;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
