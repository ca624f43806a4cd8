/*
 * Runs an earlier flag-based kill-and-restore. In the tutorial the only kill candidate is the card
 * at index 1 of row 4; otherwise it offers every card in rows 2 and 4. A pick is handled by
 * dropping the select action and resetting the other candidates. The revive phase only sets its
 * flag, and in the tutorial it logs the afterlife count. After that, with the queue empty,
 * endCounter counts down before the card leaves the pending list. The AI path uses AIActions, and
 * when they run out it removes the first entries of AIPlayer's bestActions and
 * pendingFactionCards.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillAndRestore_OLD : FactionCard
{
    [HideInInspector] public List<CommunityCard> possibleKills;
    [HideInInspector] public bool alreadyKilledCard;
    [HideInInspector] public bool alreadyRevivedCard;
    /// <summary>
    /// Set only outside the tutorial, when at least one kill candidate exists.
    /// </summary>
    bool canKillCard;

    /// <summary>
    /// Counts down only after both phases are done and the queue is empty; removal happens when it
    /// reaches exactly 0, on the 20th such call.
    /// </summary>
    [HideInInspector] public int endCounter = 20;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            possibleKills = new List<CommunityCard>();

            if (GameManager.instance.tutorial)
            {
                // Requires row 4 to hold at least two cards, otherwise the index is out of range.
                possibleKills.Add(CardManager.instance.cardsOnBoard[4][1].GetComponent<CommunityCard>());

                actions.Add(new CommSelectAction(possibleKills, "KILL", false));
            }
            else
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
                {
                    possibleKills.Add(card.GetComponent<CommunityCard>());
                }

                foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
                {
                    possibleKills.Add(card.GetComponent<CommunityCard>());
                }

                if (possibleKills.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleKills, "KILL", false));
                    canKillCard = true;
                }
                else
                {
                    alreadyKilledCard = true;
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

            if (!alreadyKilledCard)
            {
                if (CardManager.instance.selectedCard != null)
                {
                    // Reached only once a card is selected while the kill phase is open; nothing
                    // is queued for the kill itself.
                    if (actions[0].GetType() == typeof(CommSelectAction))
                    {
                        foreach (CommunityCard card in ((CommSelectAction)actions[0]).possiblePicks)
                        {
                            if (card != CardManager.instance.selectedCard)
                            {
                                card.possibleSelect = false;
                                card.DisplSize = DisplaySize.normal;
                                Debug.Log("achicando");
                            }
                        }

                        actions.Remove(actions[0]);
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        alreadyKilledCard = true;
                    }
                }
            }
            else if (!alreadyRevivedCard)
            {
                // This phase queues no action; it only sets the flag and, in the tutorial, logs
                // the afterlife count.
                alreadyRevivedCard = true;
                if (CardManager.instance.afterlifeCards.Count > 0 || canKillCard)
                {
                    if(GameManager.instance.tutorial)
                    {
                        Debug.Log(CardManager.instance.afterlifeCards.Count);
                    }
                }
            }
            else if (actions.Count == 0)
            {
                endCounter--;

                if (endCounter == 0)
                {
                    FactionManager.instance.pendingFactionCards.Remove(this);
                    GameManager.instance.timeCounter = -1;
                }
                
            }
        }
    }

    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            CommunityCard mostValueCard = CardManager.instance.GetMostValueCardInRangeKill(2, 2);

            // Kill and revive are queued only when a kill target exists, and the revive pool
            // includes that target.
            if (mostValueCard != null)
            {
                AIActions.Add(new AICardKill(mostValueCard.gameObject));

                List<CommunityCard> cardsInAfterlife = new List<CommunityCard>();
                foreach (GameObject card in CardManager.instance.afterlifeCards)
                {
                    cardsInAfterlife.Add(card.GetComponent<CommunityCard>());
                }

                cardsInAfterlife.Add(mostValueCard);

                int cardIndex = Random.Range(0, cardsInAfterlife.Count);

                AIActions.Add(new AICardRevive(cardsInAfterlife[cardIndex], 4));
            }
        }

        if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            // Removes the first entry of each AIPlayer list, so both lists must be non-empty when
            // the AI actions run out.
            AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);

            AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);

            AIAction.CheckIfTurnEnded();
        }
    }

    /// <summary>
    /// Same scoring as KillAndRestore, compared against AIPlayer instead of AIPlayerNew.
    /// </summary>
    public override void ReturnValue()
    {
        int factionValue = 5;

        CommunityCard mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(2, 2, CardColors.gray);

        if (mostValueCard != null)
        {
            factionValue += mostValueCard.properties.value;
        }

        if (factionValue > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = factionValue;
        }
    }
}
