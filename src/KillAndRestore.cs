/*
 * Runs a kill followed by a random revive. The player step offers unprotected cards from rows 2
 * and 4 in a CommSelectAction and turns the pick into a CardKillRequest. The next step queues a
 * CardReviveRequest with 2 for a random afterlife card. The AI path queues both requests at once:
 * it kills the best card from GetMostValueCardInRangeKill(2, 2) and revives, with 4, a random card
 * from the afterlife or that same target. ReturnValue scores 5 plus the value of the best gray
 * kill target.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillAndRestore : FactionCard
{
    /// <summary>
    /// 2 runs the kill step, 1 the revive step, and 0 finishes. The check is &gt;= 2, so any higher
    /// start also runs the kill step.
    /// </summary>
    int actionsLeft = 2;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        ((CommSelectAction)actions[0]).FinishSelection();
                        // The kill request is queued behind the select action, which is finished
                        // just before.
                        actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

                        CardManager.instance.selectedCard = null;
                    }
                }

                actions[0].CustomUpdate();
            }
            else
            {
                if (actionsLeft >= 2)
                {
                    actionsLeft--;
                    List<CommunityCard> commCards = new List<CommunityCard>();
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                    {
                        CommunityCard commCard = card.GetComponent<CommunityCard>();
                        if (!commCard.statusManager.allyProtected)
                        {
                            commCards.Add(commCard);
                        }
                    }

                    foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
                    {
                        CommunityCard commCard = card.GetComponent<CommunityCard>();
                        if (!commCard.statusManager.allyProtected)
                        {
                            commCards.Add(commCard);
                        }
                    }

                    // With no candidates nothing is queued; the counter has already dropped, so
                    // the revive step runs next.
                    if (commCards.Count > 0)
                    {
                        actions.Add(new CommSelectAction(commCards, "KILL", false));
                    }
                }
                else if (actionsLeft == 1)
                {
                    actionsLeft--;

                    // This runs only once the queue is empty, so the earlier kill request has
                    // already left the queue. The revive target is picked at random with no player
                    // choice.
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        int cardIndex = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                        CommunityCard comCard = CardManager.instance.afterlifeCards[cardIndex].GetComponent<CommunityCard>();
                        actions.Add(new CardReviveRequest(comCard, 2));
                    }
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }

    /// <summary>
    /// Both requests are queued on the first call, before the kill has run, so the kill target is
    /// added to the revive pool by hand.
    /// </summary>
    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            CommunityCard mostValueCard = CardManager.instance.GetMostValueCardInRangeKill(2, 2);

            if (mostValueCard != null)
            {
                actions.Add(new CardKillRequest(mostValueCard.cardID));
            }

            List<CommunityCard> cardsInAfterlife = new List<CommunityCard>();
            foreach (GameObject card in CardManager.instance.afterlifeCards)
            {
                cardsInAfterlife.Add(card.GetComponent<CommunityCard>());
            }

            if (mostValueCard != null)
            {
                // Example: two afterlife cards plus the kill target give each card a one-in-three
                // chance of being revived.
                cardsInAfterlife.Add(mostValueCard);
            }

            if (cardsInAfterlife.Count > 0)
            {
                int cardIndex = Random.Range(0, cardsInAfterlife.Count);

                actions.Add(new CardReviveRequest(cardsInAfterlife[cardIndex], 4));
            }
        }

        // Once the queue is empty, the card removes itself from the pending faction cards.
        if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    /// <summary>
    /// Only gray cards are scored here, while the AI kill itself takes any colour. A gray target
    /// worth 6 scores 11; no target scores 5.
    /// </summary>
    public override void ReturnValue()
    {
        int factionValue = 5;

        CommunityCard mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(2, 2, CardColors.gray);

        if (mostValueCard != null)
        {
            factionValue += mostValueCard.properties.value;
        }

        if (factionValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = factionValue;
        }
    }
}
