/*
 * Drives a faction card's effect as a small state machine stepped once per update tick. The first
 * tick clears the card selection, later ticks run the head of the actions queue, and only when
 * that queue is empty does the next stage queue a new drag. The player path queues two drags from
 * rows 1 and 5 toward row 2, then one drag of the top-value cards in row 3 toward row 5, then
 * finishes. The AI path and ReturnValue score and queue the same pattern through
 * GetMostValueCardInRangeMove, using CardManager.excepList to keep the second pick distinct from
 * the first.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class Diabolist : FactionCard
{
    /// <summary>
    /// Stage counter: 3 and 2 each run the rows 1/5 stage (the check is greater than 1), 1 runs the
    /// row 3 stage, and 0 finishes.
    /// </summary>
    int actionsLeft = 3;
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
            // New stages wait here until every queued action has left the queue.
            actions[0].CustomUpdate();
        }
        else if (actionsLeft > 1)
        {
            actionsLeft--;

            // Frozen or ally-protected cards are skipped; if none qualify, no action is queued and
            // the next tick moves on to the following stage.
            List<CommunityCard> moveCards = new List<CommunityCard>();
            foreach (GameObject go in CardManager.instance.cardsOnBoard[1])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen) moveCards.Add(commCard);
            }
            foreach (GameObject go in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen) moveCards.Add(commCard);
            }

            if (moveCards.Count > 0)
            {
                int[] aditionalPos = { 2 };
                actions.Add(new CommDragConsequence(moveCards, aditionalPos));
            }
        }
        else if (actionsLeft == 1)
        {
            actionsLeft--;

            // Keeps only the cards tied at the highest value: for eligible values 4, 7, 7 the list
            // is cleared at 4, cleared again at the first 7, and the second 7 is appended, ending
            // with both 7s.
            int maxValue = -1250;
            List<CommunityCard> moveCards = new List<CommunityCard>();
            foreach (GameObject go in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                {
                    if (commCard.properties.value > maxValue)
                    {
                        moveCards.Clear();
                        moveCards.Add(commCard);
                        maxValue = commCard.properties.value;
                    }
                    else if (commCard.properties.value == maxValue)
                    {
                        moveCards.Add(commCard);
                    }
                }
            }

            if (moveCards.Count > 0)
            {
                int[] aditionalPos = { 5 };
                actions.Add(new CommDragConsequence(moveCards, aditionalPos));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }

    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // AI planning runs once, on the first tick.
            CommunityCard card = CardManager.instance.GetMostValueCardInRangeMove(1, 1);

            if (card != null)
            {
                Debug.Log("Diabolist Most Value card: " + card.properties.cardName);
                //Tiene que ser mover la carta de un lado al otro, es el unico lugar (Mover 1)
                CardManager.instance.excepList.Add(card);
                actions.Add(new AINewCommMove(card, card.properties.value, 3));
                // The first card stays on excepList only for this second lookup, so card2 comes
                // back as a different card or null.
                CommunityCard card2 = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
                CardManager.instance.excepList.Remove(card);
                Debug.Log("Diabolist Most Value card2: " + card2);
                if (card2 != null)
                {
                    Debug.Log("Diabolist Most Value card: " + card2.properties.cardName);
                    actions.Add(new AINewCommMove(card2, card2.properties.value, 3));
                }
            }

            // This lookup runs whether or not a row 1 card was found.
            CommunityCard card3 = CardManager.instance.GetMostValueCardInRangeMove(3, 3);

            if (card3 != null)
            {
                //Tiene que ser restarle puntos a la carta que esta antes, es el unico lugar (Mover 3)
                actions.Add(new AINewCommMove(card3, card3.properties.value, -2));
            }
        }

        // Steps the queued AI moves one at a time; once the queue is empty the card takes itself
        // off FactionManager's pending list.
        if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    public override void ReturnValue()
    {
        // Score is twice each of the two best range-1 move targets minus the best range-3 card:
        // values 6, 4 and 3 give 12 + 8 - 3 = 17; with no range-1 card the score stays 0.
        int value = 0;
        CommunityCard card = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
        if (card != null)
        {
            CardManager.instance.excepList.Add(card);
            value += card.properties.value * 2;
            CommunityCard card2 = CardManager.instance.GetMostValueCardInRangeMove(1, 1);

            if (card2 != null)
            {
                value += card2.properties.value * 2;
            }
            CardManager.instance.excepList.Remove(card);

            CommunityCard card3 = CardManager.instance.GetMostValueCardInRangeMove(3, 3);
            if (card3 != null)
            {
                value -= card3.properties.value;
            }
        }

        // Only a strictly higher score replaces the current best, so on a tie the card that scored
        // first keeps the slot.
        if (value > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = value;
        }
    }
}
