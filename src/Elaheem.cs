/*
 * Round-effect card that twice drags high-value cards (value 11 or more) from rows 2 to 5 toward
 * row 1. It then protects such cards already in row 1, registers itself as a round effect and
 * finishes. Stages start only when the actions queue is empty, and the protection stage rescans
 * row 1 each time. When its owner's turn starts, it removes the ProtectedStatus entries it gave
 * and queues itself on the round-effect removeList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class Elaheem : RoundEffectCard
{
    /// <summary>
    /// Two drag passes; a pass with no qualifying card queues nothing and still uses up a count.
    /// </summary>
    int actionsLeft = 2;
    bool addREC = true;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else if (actions.Count > 0) actions[0].CustomUpdate();
        else if (actionsLeft > 0)
        {
            actionsLeft--;

            List<CommunityCard> backwardCard = new List<CommunityCard>();
            for (int i = 2; i < 6; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard commCard = go.GetComponent<CommunityCard>();
                    // Example: a card of value 11 in row 4 qualifies and one of value 10 does not;
                    // frozen or ally-protected cards are skipped.
                    if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen && commCard.properties.value >= 11) backwardCard.Add(commCard);
                }
            }
            if (backwardCard.Count > 0)
            {
                int[] aditionalPos = { 1 };
                actions.Add(new CommDragConsequence(backwardCard, aditionalPos));
            }
        }
        else
        {
            CommunityCard forwardCard = null;
            // Picks the first unprotected row 1 card with value 11 or more; frozen cards are
            // allowed here.
            foreach (GameObject go in CardManager.instance.cardsOnBoard[1])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && commCard.properties.value >= 11) 
                {
                    forwardCard = commCard;
                    break;
                }
            }

            if(forwardCard != null)
            {
                // Protects one card per pass; the stage runs again after the request completes and
                // the queue empties.
                actions.Add(new CommProtectRequest(forwardCard, this));
            }
            else if (addREC)
            {
                // Flipping the flag first makes the round effect register once; the next
                // empty-queue tick reaches the finish.
                addREC = false;
                actions.Add(new AddRoundEffectRequest(this));
            }
            else
            {
                FinishAllCardActions();
                return;
            }
        }

    }

    public override void OnOwnerStartTurn()
    {
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                CommCardStatusManager manager = go.GetComponent<CommCardStatusManager>();
                List<CommCardStatus> statusToRemove = new List<CommCardStatus>();
                // Only statuses of type ProtectedStatus created by this card are collected; ones
                // from other cards are kept.
                foreach (CommCardStatus status in manager.statusList)
                {
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                        statusToRemove.Add(status);
                }
                // A second loop does the removal, because changing statusList during its own
                // enumeration would throw.
                foreach (CommCardStatus status in statusToRemove)
                {
                    manager.statusList.Remove(status);
                }
            }
        }

        // Checks roundEffects1 first, so a card found in either list is queued for removal once.
        if (RoundEffectManager.instance.roundEffects1.Contains(this)) RoundEffectManager.instance.removeList.Add(this);
        else if (RoundEffectManager.instance.roundEffects2.Contains(this)) RoundEffectManager.instance.removeList.Add(this);
    }
}
