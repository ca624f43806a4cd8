/*
 * Runs a colour-driven kill effect. Each time inProcess is false, it queues a selection over the
 * cards of the first colour in colorsToKill and drops that colour. The selection is then ticked
 * each frame until the player picks a card or no card can be picked. The AI path and ReturnValue
 * only read colorsToKill. For each colour they walk the same chain of value-range lookups:
 * CustomAIUpdate turns the chain into kill actions, while ReturnValue turns it into a score that
 * AIPlayer compares against other faction cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillCard_OLD : FactionCard
{
    [HideInInspector]
    public List<GameObject> cardsToKill;
    public List<CardColors> colorsToKill;
    public List<CommunityCard> possiblePicks;

    int timeCounter = 300;
    bool alreadySelectedCard;
    bool waitingToKill;

    public override void CustomUpdate()
    {
        // The button label is written again on every frame this card is processed, not just once.
        CardManager.instance.cardButtonText = "KILL";
        // inProcess starts false and is reset after each finished selection, so this branch runs
        // once per colour. If colorsToKill is already empty, nothing is queued, and on the next
        // frame the last branch takes the card out of the pending list.
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.selectedCard = null;
            if (colorsToKill.Count > 0)
            {
                actions.Add(
                        new CommSelectAction(CardManager.instance.GetCardsFromColor(colorsToKill[0]), "KILL"));
                // Dropping the head lets the next reset of inProcess move on to the next colour.
                // For example, [red, blue] gives a selection over red cards first, then one over
                // blue cards.
                colorsToKill.Remove(colorsToKill[0]);
            }
            waitingToKill = true;
        }
        else if (actions.Count > 0)
        {

            // A selection with no candidates is dropped at once, without waiting for input, so the
            // next colour can start.
            if (actions[0].GetType() == typeof(CommSelectAction) && ((CommSelectAction)actions[0]).possiblePicks.Count == 0)
            {

                actions.Remove(actions[0]);
                CardManager.instance.selectedCard = null;
                inProcess = false;
                waitingToKill = false;
            }


            // After the player picks, every other candidate is shrunk back to normal size and made
            // unselectable. The selection is then removed and inProcess is reset so the next
            // colour is started.
            if (CardManager.instance.selectedCard != null && !alreadySelectedCard)
            {
                CardManager.instance.cardButtonOn = false;
                //everything to normal size when finish selecting one option.
                foreach (CommunityCard card in ((CommSelectAction)actions[0]).possiblePicks)
                {
                    if (card != CardManager.instance.selectedCard)
                    {
                        card.possibleSelect = false;
                        card.DisplSize = CommunityCard.DisplaySize.normal;
                        Debug.Log("achicando");
                    }
                }

                actions.Remove(actions[0]);
                CardManager.instance.selectedCard = null;
                inProcess = false;
                waitingToKill = false;
            }

            // This guard is needed because either branch above may have emptied the list this
            // frame.
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        }
        else if (colorsToKill.Count == 0 && actions.Count == 0)
        {
            CardManager.instance.selectedCard = null;
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    public override void CustomAIUpdate()
    {

        if (!inProcess)
        {
            inProcess = true;

            // For each colour, the AI tries three lookups in order: the highest-value card for
            // range (1, 2), then the highest for (3, 3), then the lowest-value card for (4, 5).
            // The first card found becomes an AICardKill. A colour where all three lookups fail
            // adds nothing.
            for (int x = 0; x < colorsToKill.Count; x++)
            {
                CommunityCard card;
                card = CardManager.instance.GetMostValueCardFromColorInRangeKill(1, 2, colorsToKill[x]);

                if (card != null)
                {
                    AIActions.Add(new AICardKill(card.gameObject));
                }
                else
                {
                    card = CardManager.instance.GetMostValueCardFromColorInRangeKill(3, 3, colorsToKill[x]);

                    if (card != null)
                    {
                        AIActions.Add(new AICardKill(card.gameObject));
                    }
                    else
                    {
                        card = CardManager.instance.GetLessValueCardFromColorInRangeKill(4, 5, colorsToKill[x]);

                        if (card != null)
                        {
                            AIActions.Add(new AICardKill(card.gameObject));
                        }
                    }

                }

            }

        }

        // Only the head AI action is ticked. Once the list is empty, the head entries of
        // AIPlayer's bestActions and pendingFactionCards are removed, which assumes this card is
        // first in both.
        if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);
            AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);
        }


    }

    public override void ReturnValue()
    {
        // Same lookup chain as the AI update. A first-range hit adds its value, a second-range hit
        // adds nothing, and a third-range hit subtracts its value. For example, red hitting the
        // first range with value 6 and blue hitting only the third with value 2 gives 6 - 2 = 4.
        int bestTemp = 0;

        for (int x = 0; x < colorsToKill.Count; x++)
        {
            CommunityCard card;
            card = CardManager.instance.GetMostValueCardFromColorInRangeKill(1, 2, colorsToKill[x]);

            if (card != null)
            {
                bestTemp += card.properties.value;
            }
            else
            {
                card = CardManager.instance.GetMostValueCardFromColorInRangeKill(3, 3, colorsToKill[x]);

                if (card != null)
                {
                    bestTemp += 0;
                }
                else
                {
                    card = CardManager.instance.GetLessValueCardFromColorInRangeKill(4, 5, colorsToKill[x]);

                    if (card != null)
                    {
                        bestTemp -= card.properties.value;
                    }
                    else
                    {

                    }

                }
            }
        }


        // The score is recorded only when it beats the current best. A total of 0 can only win
        // against a negative best, and it is then stored as -7 instead of 0.
        if (bestTemp > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCard = this;

            if (bestTemp != 0)
            {
                AIPlayer.instance.bestFactionValue = bestTemp;
            }
            else
            {
                AIPlayer.instance.bestFactionValue = -7;
            }
        }
    }
}
