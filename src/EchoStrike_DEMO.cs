/*
 * Faction card with a scripted player path and a scored AI path. On the player's first tick, every
 * unlocked card in rows 1 to 5 is offered for a first selection. Once a card is picked, the other
 * candidates are reset, the pick is dropped from possibleKills and a second selection is queued
 * from the rest. The flags then advance through a second pick and a one-tick revive step, after
 * which a countdown of empty-queue ticks removes the card from the pending list and resets
 * GameManager's timeCounter. The AI path queues a kill of the most valuable card in kill range 2
 * and a revive of a random afterlife card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class EchoStrike_DEMO : FactionCard
{
    /// <summary>
    /// Filled on the first tick and shrunk by the first pick, so the second selection cannot offer
    /// that card again.
    /// </summary>
    [HideInInspector] public List<CommunityCard> possibleKills = default;
    [HideInInspector] public bool alreadyKilledCard1 = false;
    /// <summary>
    /// Guards against queuing more than one second selection.
    /// </summary>
    [HideInInspector] public bool alreadyAddedSecondSelect = false;
    [HideInInspector] public bool alreadyKilledCard2 = false;
    [HideInInspector] public bool alreadyRevivedCard = false;
    /// <summary>
    /// Number of empty-queue ticks to wait after the revive step before the card removes itself.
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
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard comCard = go.GetComponent<CommunityCard>();
                    if (!comCard.properties.isLocked)
                    {
                        possibleKills.Add(comCard);
                    }
                }
            }

            if (possibleKills.Count > 0)
            {
                Debug.Log("agrego bien la accion de seleccionar");
                actions.Add(new CommSelectAction(possibleKills, "KILL", false));
            }
            else
            {
                // With nothing to pick, both selection steps are marked done and the flow goes
                // straight to the revive step.
                alreadyKilledCard1 = true;
                alreadyKilledCard2 = true;
            }

        }
        else 
        {
            // The head action is stepped before the selection checks, on every tick after setup.
            if (actions.Count > 0) actions[0].CustomUpdate();

            if (!alreadyKilledCard1)
            {
                // A pick counts only while a CommSelectAction heads the queue and CardManager
                // holds a selected card.
                if (CardManager.instance.selectedCard != null && actions[0].GetType() == typeof(CommSelectAction))
                {
                    UIManager.instance.selectingCardBackground = false;
                    // Every candidate except the picked one is made unselectable and shrunk back
                    // to normal size.
                    foreach (CommunityCard possibleSelect in ((CommSelectAction)actions[0]).possiblePicks)
                    {
                        if (possibleSelect != CardManager.instance.selectedCard) 
                        {
                            
                            possibleSelect.possibleSelect = false;
                            possibleSelect.DisplSize = DisplaySize.normal;
                            Debug.Log("achicando desde EchoStrike_DEMO");
                        }
                    }
                    // The selection action is removed here directly, so the second selection
                    // becomes the head.
                    actions.Remove(actions[0]);
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    // Removal is guarded by the type check, since selectedCard is only cast when
                    // it is a CommunityCard.
                    if (CardManager.instance.selectedCard.GetType() == typeof(CommunityCard) && possibleKills.Contains((CommunityCard)CardManager.instance.selectedCard)) possibleKills.Remove((CommunityCard)CardManager.instance.selectedCard);
                    alreadyKilledCard1 = true;
                    if (!alreadyAddedSecondSelect)
                    {
                        alreadyAddedSecondSelect = true;
                        actions.Add(new CommSelectAction(possibleKills, "KILL", false));
                    }
                    // Clearing the selection keeps this same pick from satisfying the
                    // second-selection check on the next tick.
                    CardManager.instance.selectedCard = null;
                }
            }
            else if (!alreadyKilledCard2)
            {
                if (CardManager.instance.selectedCard != null && actions[0].GetType() == typeof(CommSelectAction))
                {
                    UIManager.instance.selectingCardBackground = false;
                    foreach (CommunityCard possibleSelect in ((CommSelectAction)actions[0]).possiblePicks)
                    {
                            
                        if (possibleSelect != CardManager.instance.selectedCard) 
                        {
                            possibleSelect.possibleSelect = false;
                            possibleSelect.DisplSize = DisplaySize.normal;
                            Debug.Log("achicando desde EchoStrike_DEMO");
                        }
                    }
                    actions.Remove(actions[0]);
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    alreadyKilledCard2 = true;
                }
            }
            else if (!alreadyRevivedCard)
            {
                // The revive step only sets its flag, using one tick.
                alreadyRevivedCard = true;
            }
            else if (actions.Count == 0)
            {
                endCounter--;
                // Example: starting from 20, the card leaves the pending list on the 20th
                // empty-queue tick after the revive step.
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

            // Both AI actions are planned once, on the first tick; a missing kill target or an
            // empty afterlife leaves that action out.
            CommunityCard mostKillCard = CardManager.instance.GetMostValueCardInRangeKill(2, 2);

            if(mostKillCard != null)
            {

                AIActions.Add(new AICardKill(mostKillCard.gameObject));
            }

            List<CommunityCard> possibleRevives = new List<CommunityCard>();
            foreach (GameObject go in CardManager.instance.afterlifeCards)
            {
                possibleRevives.Add(go.GetComponent<CommunityCard>());
            }
            
            if(possibleRevives.Count > 0)
            {
                // Random.Range over integers excludes the upper bound, so any afterlife card can
                // be chosen.
                int cardIndex = UnityEngine.Random.Range(0, possibleRevives.Count);
                AIActions.Add(new AICardRevive(possibleRevives[cardIndex], 4));
            }
        }

        if (AIActions.Count > 0)
        {
            // Each tick runs both the update and the fixed-update step of the head AI action.
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else
        {
            // Removes the first entries of bestActions and pendingFactionCards, then lets AIAction
            // check whether the turn is over.
            AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);
            AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);
            AIAction.CheckIfTurnEnded();
        }
    }

    public override void ReturnValue()
    {
        int value = 5;//Te devuelvo mínimo 5 por la recompensa del 5 recursos.

        // Example: a gray target of value 6 gives 5 + 6 = 11; with no gray target the score stays
        // 5.
        CommunityCard killCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(2, 2, CardColors.gray);

        if(killCard != null)
        {
            value += killCard.properties.value;
        }

        // The result goes to AIPlayer and replaces the current best only when strictly higher.
        if (value > AIPlayer.instance.bestFactionValue)
        {
            AIPlayer.instance.bestFactionCard = this;
            AIPlayer.instance.bestFactionValue = value;
        }
    }
}
