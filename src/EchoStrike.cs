/*
 * Faction card that draws up to three deck cards into row 3 and lets them be dragged, then runs
 * any AIActions and clears a pending FactPlayAction from GameManager. The first tick records the
 * top cards and queues the draws and one CommDrag. Later ticks step the actions queue, then, after
 * one idle tick, the AI action queue, and finally remove the card from FactionManager's pending
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class EchoStrike : FactionCard
{
    /// <summary>
    /// Spends one empty-queue tick before AIActions are checked.
    /// </summary>
    bool addedAIMove = false;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            FactionManager.instance.canPlayFaction = true;
            List<CommunityCard> drawnCards = new List<CommunityCard>();
            // The deck is read before any draw runs, so drawnCards holds the cards the draws are
            // expected to bring.
            for (int i = 0; i < 3 && i < CardManager.instance.deckCards.Count; i++)
            {
                CommunityCard card = CardManager.instance.deckCards[i].GetComponent<CommunityCard>();
                drawnCards.Add(card);
                actions.Add(new CommDrawRequestAction(3, "null"));
            }
            actions.Add(new CommDrag(drawnCards));
        } 
        else
        {
            if (actions.Count == 0)
            {
                if (!addedAIMove)
                {
                    addedAIMove = true;
                }
                else if (AIActions.Count == 0)
                {
                    FactionManager.instance.pendingFactionCards.Remove(this);

                    // With two or more pending actions, index 1 is checked first; otherwise index
                    // 0 is removed, and index 2 of the shortened list is then checked as well.
                    if (GameManager.instance.pendingActions.Count > 1)
                    {
                        if (GameManager.instance.pendingActions[1].GetType() == typeof(FactPlayAction))
                        {
                            GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[1]);
                        }
                        else if (GameManager.instance.pendingActions.Count > 0 && GameManager.instance.pendingActions[0].GetType() == typeof(FactPlayAction))
                        {
                            GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[0]);
                            if (GameManager.instance.pendingActions.Count > 2 && GameManager.instance.pendingActions[2].GetType() == typeof(FactPlayAction))
                            {
                                GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[2]);
                            }
                        }
                    }
                    else if(GameManager.instance.pendingActions.Count > 0 && GameManager.instance.pendingActions[0].GetType() == typeof(FactPlayAction))
                    {
                        GameManager.instance.pendingActions.Remove(GameManager.instance.pendingActions[0]);
                    }
                }
                else
                {
                    // Steps only the head AI action, through its fixed-update method.
                    AIActions[0].CustomFixedUpdate();
                }
            }
            else
            {
                actions[0].CustomUpdate();
            }
        }
    }
}
