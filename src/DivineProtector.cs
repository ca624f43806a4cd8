/*
 * Round-effect card that pulls brown cards toward row 2, protects one in row 2, registers itself
 * as a round effect, then finishes. Each time the actions queue empties, the board is rescanned,
 * so dragging repeats while any unfrozen brown card outside row 2 remains, and only then does
 * protection start. At the owner's next turn start it strips the ProtectedStatus entries it
 * created and queues itself for removal from whichever round-effect list holds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class DivineProtector : RoundEffectCard
{
    /// <summary>
    /// Makes the AddRoundEffectRequest happen once; the next empty-queue tick after it finishes the
    /// card.
    /// </summary>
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
        else
        {
            List<CommunityCard> backwardCards = new List<CommunityCard>();
            List<CommunityCard> forwardCards = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard commCard = go.GetComponent<CommunityCard>();
                    if (!commCard.statusManager.allyProtected && commCard.properties.cardColor == CardColors.brown)
                    {
                        // Cards outside row 2 must be unfrozen to be dragged; row 2 cards are
                        // protection candidates whether or not they are frozen.
                        if (i != 2)
                        {
                            if (!commCard.statusManager.frozen) backwardCards.Add(commCard);
                        }
                        else forwardCards.Add(commCard);
                    }
                }
            }

            if (backwardCards.Count > 0)
            {
                int[] aditionalPos = { 2 };
                actions.Add(new CommDragConsequence(backwardCards, aditionalPos));
            }
            else if (forwardCards.Count > 0)
            {
                // Only the first row 2 brown card is protected per pass.
                actions.Add(new CommProtectRequest(forwardCards[0], this));
            }
            else if (addREC)
            {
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
                // Matching statuses are gathered first and removed in a second loop, because
                // removing from statusList while enumerating it would throw.
                foreach (CommCardStatus status in manager.statusList)
                {
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                        statusToRemove.Add(status);
                }
                foreach (CommCardStatus status in statusToRemove)
                {
                    manager.statusList.Remove(status);
                }
            }
        }

        // The card is only queued on removeList here.
        if (RoundEffectManager.instance.roundEffects1.Contains(this)) RoundEffectManager.instance.removeList.Add(this);
        else if (RoundEffectManager.instance.roundEffects2.Contains(this)) RoundEffectManager.instance.removeList.Add(this);
    }
}
