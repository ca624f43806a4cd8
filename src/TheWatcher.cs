/*
 * Runs a faction effect as a state machine that is called once per update. The first call only
 * clears particles and the selected card. After that, each call advances the head of the actions
 * queue. Once the queue is empty, the actionsLeft countdown picks the next step. That gives up to
 * three optional drags of black cards from rows 1 to 5 to position 0, then one drag of the
 * highest-valued row-3 cards to position 4, and then FinishAllCardActions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TheWatcher : FactionCard
{
    /// <summary>
    /// Steps through 4, 3, 2, 1 and 0. The passes that start at 4, 3 and 2 are the optional
    /// black-card drags, the pass at 1 is the highest-value drag, and the pass at 0 finishes.
    /// </summary>
    int actionsLeft = 4;
    public TheWatcher()
    {
    }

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
            // Only the head action is updated each call, so the next step is not chosen until the
            // queue has emptied again.
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            if (actionsLeft > 1)
            {
                // The counter drops even when skippedAction is set. After a skip, the remaining
                // optional passes queue nothing but still count down to the final drag.
                actionsLeft--;
                //SKIP////////////////////////////////////////////////
                if (!skippedAction)
                {
                    List<CommunityCard> validCards = new List<CommunityCard>();
                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject gm in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = gm.GetComponent<CommunityCard>();
                            // A card qualifies only if it is not frozen, not ally-protected and
                            // black.
                            if (!card.statusManager.frozen
                                && !card.statusManager.allyProtected
                                && card.properties.cardColor == CardColors.black)
                            {
                                validCards.Add(card);
                            }
                        }
                    }
                    if (validCards.Count > 0)
                    {
                        int[] positions = {0};
                        // The true flag is passed only on these optional drags; the final row-3
                        // drag passes false.
                        actions.Add(new CommDragConsequence(validCards, positions, true));
                    }
                }
            }

            else if (actionsLeft == 1)
            {
                actionsLeft--;

                // The starting value is very low, so any card worth more than -15000 replaces it.
                // Ties are all kept: row-3 values 5, 7, 7 leave both 7s as choices.
                int highestValue = -15000;
                List<CommunityCard> validCards = new List<CommunityCard>();
                foreach (GameObject gm in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        if (card.properties.value > highestValue)
                        {
                            highestValue = card.properties.value;
                            // A new maximum clears the earlier candidates, so only cards that
                            // share the top value remain.
                            validCards.Clear();
                            validCards.Add(card);
                        }
                        else if (card.properties.value == highestValue)
                        {
                            highestValue = card.properties.value;
                            validCards.Add(card);
                        }
                    }
                }
                // If every row-3 card is frozen or protected, nothing is queued and the next call
                // finishes.
                if (validCards.Count > 0)
                {
                    int[] positions = {4};
                    actions.Add(new CommDragConsequence(validCards, positions, false));
                }
            }

            else
            {
                FinishAllCardActions();
            }
        }
    }
}
