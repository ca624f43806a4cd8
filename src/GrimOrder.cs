/*
 * Runs a round effect as a per-frame state machine: the first call records the top two deck cards,
 * later calls drive the head of the shared actions queue, and each time that queue is empty the
 * next step is queued. Four counted steps draw, triple the first recorded card's value, draw
 * again, then double the second's. Two more steps protect one of the two cards at random and
 * register this card through an AddRoundEffectRequest. When its owner's next turn starts, it
 * strips the protections it created and queues itself for removal from whichever round effect list
 * holds it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GrimOrder : RoundEffectCard
{
    private CommunityCard card1, card2;
    int actionsLeft = 4, REactions = 2;

    public GrimOrder()
    {
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            // Captured before any draw is queued, so the multipliers below apply to these two
            // cards; the deck must hold at least two cards or the index throws.
            card1 = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            card2 = CardManager.instance.deckCards[1].GetComponent<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                // actionsLeft counts down 4, 3, 2, 1: the even values 4 and 2 queue a draw, 3
                // triples card1 and 1 doubles card2, using the value read when the step is queued.
                // Example: card1 worth 4 passes 12.
                if (actionsLeft % 2 == 0)
                {
                    actions.Add(new CommDrawRequestAction(1, "null"));
                }
                else if (actionsLeft == 3)
                {
                    actions.Add(new CommValueChangeRequest(card1, this, 3 * card1.properties.value));
                }
                else
                {
                    actions.Add(new CommValueChangeRequest(card2, this, 2 * card2.properties.value));
                }
                actionsLeft--;
            }
            else if (REactions > 0)
            {
                if (REactions == 2)
                {
                    // Range with int arguments excludes its upper bound, so this yields 0 or 1 and
                    // each card is picked half the time.
                    CommunityCard protectCard = UnityEngine.Random.Range(0, 2) == 0 ? card1 : card2;
                    actions.Add(new CommProtectRequest(protectCard, this));
                }
                else if (REactions == 1)
                {
                    actions.Add(new AddRoundEffectRequest(this));
                }
                REactions--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }

    public override void OnOwnerStartTurn()
    {
        for (int os = 0; os < 7; os++)
        {
            foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[os])
            {
                CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                CommCardStatusManager statMan = gameObjCard.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> toRemove = new List<CommCardStatus>();

                foreach (CommCardStatus status in statMan.statusList)
                {
                    // Only ProtectedStatus entries created by this card are removed; the exact
                    // type comparison does not match subclasses.
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                    {
                        toRemove.Add(status);
                    }
                }

                // Removal happens after the scan because changing statusList while enumerating it
                // would throw.
                foreach (CommCardStatus rStatus in toRemove)
                {
                    statMan.statusList.Remove(rStatus);
                }
            }
        }

        // The else branch means the card is added to removeList once even if both lists contain
        // it.
        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
    }
}
