/*
 * Lets the player kill cards from cardsMoved one at a time, each kill adding its value to
 * pointsKilled. When nothing is pending, it offers a selection from the cards still eligible; a
 * selection becomes a kill request that runs through the action queue.
 */
using System.Collections.Generic;

public class HoneyTrap : OpponentMovesRoundEffect
{
    /// <summary>
    /// Running total of killed card values, which tightens the eligibility check on each kill.
    /// </summary>
    int pointsKilled;

    public HoneyTrap() { }

    public override void OnPlayedAction()
    {
        cardsMoved = new List<CommunityCard>();
    }

    public override void OnOpponentEndMovePhase()
    {
        // Queues the effect for removal by the manager once the opponent's move phase ends.
        RoundEffectManager.instance.removeList.Add(this);
    }

    public override void RoundCustomUpdate()
    {
        if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                pointsKilled += CardManager.instance.selectedCard.properties.value;
                cardsMoved.Remove(CardManager.instance.selectedCard);
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
                // If the select action was alone, the kill request now leads the queue and runs
                // below.
                actions.Remove(actions[0]);
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            if (cardsMoved.Count > 0)
            {
                List<CommunityCard> cardsToRemove = new List<CommunityCard>();

                foreach (var card in cardsMoved)
                {
                    // With pointsKilled 9, a value-7 card gives 16 and is dropped, while a value-6
                    // card gives 15 and stays.
                    if (card.properties.value + pointsKilled > 15 || card.statusManager.allyProtected)
                    {
                        cardsToRemove.Add(card);
                    }
                }

                foreach (var card in cardsToRemove)
                {
                    cardsMoved.Remove(card);
                }

                if (cardsMoved.Count > 0)
                {
                    // Offers the next pick only while an eligible card remains.
                    actions.Add(new CommSelectAction(cardsMoved, "KILL", false));
                }
            }
        }
    }
}
