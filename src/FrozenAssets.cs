/*
 * Round-effect card with three entry points. OnPlayedAction adds a FrozenStatus tied to this card
 * to every card in two rows: rows 2 and 1, or rows 4 and 5 when the owner is the opponent player.
 * CustomUpdate lets the player pick an unprotected card in rows 1 to 5, sends a value change of -8
 * for it, waits one step, then registers this card as a round effect. OnOwnerStartTurn strips the
 * FrozenStatus entries this card created from rows 0 to 6 and queues the card for removal from
 * whichever round-effect list holds it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FrozenAssets : RoundEffectCard
{
    private int stuffLeft = 4;
    private CommunityCard selectedCard;
    public FrozenAssets()
    {

    }


    public override void OnPlayedAction()
    {
        // These defaults apply whenever currentOwner is not the opponent player's name.
        int oppCardsPos = 2;
        int selfCardsPos = 1;
        if (currentOwner == PlayerData.instance.oponentPlayer.playerName)
        {
            oppCardsPos = 4;
            selfCardsPos = 5;
        }
        foreach (GameObject cardOGO in CardManager.instance.cardsOnBoard[oppCardsPos])
        {
            CommunityCard cCard = cardOGO.GetComponent<CommunityCard>();
            CommCardStatusManager statusM = cardOGO.GetComponent<CommCardStatusManager>();

            // Each status records this card, so OnOwnerStartTurn can remove only the entries it
            // created.
            statusM.statusList.Add(new FrozenStatus(this));
        }
        foreach (GameObject cardOGO in CardManager.instance.cardsOnBoard[selfCardsPos])
        {
            CommunityCard cCard = cardOGO.GetComponent<CommunityCard>();
            CommCardStatusManager statusM = cardOGO.GetComponent<CommCardStatusManager>();

            statusM.statusList.Add(new FrozenStatus(this));
        }
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            selectedCard = null;
            CardManager.instance.selectedCard = null;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) &&
                CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                CommSelectAction action = (CommSelectAction)actions[0];
                action.FinishSelection();
                // The pick is kept for the value change in step 3. The select action stays at the
                // front and keeps being updated below.
                selectedCard =  (CommunityCard)CardManager.instance.selectedCard;
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (stuffLeft == 4)
        {
            stuffLeft--;
            List<CommunityCard> possibleCards = new List<CommunityCard>();
            // Rows 1 to 5 only; rows 0 and 6 are not offered.
            for(int i = 1; i < 6; i++)
            {
                foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = cardGO.GetComponent<CommunityCard>();

                    if (!card.statusManager.allyProtected)
                    {
                        possibleCards.Add(card);
                    }
                }
            }

            if (possibleCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleCards, "REDUCE", false));
            }
        }
        else if (stuffLeft == 3)
        {
            // Applies -8 to the card picked in step 4.
            actions.Add(new CommValueAddRequest(selectedCard, this, -8));
            stuffLeft--;
        }
        else if (stuffLeft == 2)
        {
            // Step 2 only decrements, which spends one empty-queue update between the value change
            // and the registration.
            stuffLeft--;
        }
        else if (stuffLeft == 1)
        {
            actions.Add(new AddRoundEffectRequest(this));
            stuffLeft--;
        }
        else
        {
            FinishAllCardActions();
        }
    }

    public override void OnOwnerStartTurn()
    {
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard card = cardGO.GetComponent<CommunityCard>();
                CommCardStatusManager statusM = cardGO.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> statusToRemove = new List<CommCardStatus>();
                foreach (CommCardStatus status in statusM.statusList)
                {
                    // Matches by exact type and by owner, so statuses from other cards or of other
                    // types stay on the card.
                    if (status.fatherCard == this && status.GetType() == typeof(FrozenStatus))
                    {
                        statusToRemove.Add(status);
                    }
                }
                // Removal runs in a second loop because statusList cannot change while foreach
                // walks it.
                foreach (CommCardStatus sToRemove in statusToRemove)
                {
                    statusM.statusList.Remove(sToRemove);
                }
            }
        }
        // Removal goes through removeList and is not done in the lists directly. List 1 is checked
        // first, and the card is added to removeList at most once.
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
