/*
 * Round-effect card that walks stuffLeft from 3 down, one step per empty queue. It queues a draw
 * request with argument 0, then protect requests for unprotected cards in rows 1 and 2, then
 * registers itself as a round effect. When its owner's next turn starts it takes back the
 * ProtectedStatus entries it created and asks to be removed from the round effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gabriel : RoundEffectCard
{
    private int stuffLeft = 3;
    private CommunityCard selectedCard;
    public Gabriel()
    {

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
            if(actions[0].GetType() == typeof(CommSelectAction) &&
                CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                CommSelectAction action = (CommSelectAction)actions[0];
                action.FinishSelection();
                selectedCard = (CommunityCard)CardManager.instance.selectedCard;
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (stuffLeft > 0)
        {
            switch (stuffLeft)
            {
                case 3:
                    // Cases 3 and 1 decrement as soon as they queue their request.
                    actions.Add(new CommDrawRequestAction(0, "null"));
                    stuffLeft--;
                    break;
                case 2:
                    CommunityCard card = null;
                    //Buscar alguna carta nopp q no este protegida
                    for (int i = 1; i < 3; i++)
                    {
                        foreach (GameObject cardO in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cardOnBoard = cardO.GetComponent<CommunityCard>();
                            if (!cardOnBoard.statusManager.allyProtected)
                            {
                                // Takes the first unprotected card found, scanning row 1 then row
                                // 2 in list order. The inner break only leaves the foreach, so the
                                // outer check is what stops the row loop.
                                card = cardOnBoard;
                                break;
                            }
                        }
                        if (card != null) break;
                    }

                    // stuffLeft is lowered only on the else path. After each protect request, case
                    // 2 scans again on the next empty queue, and it moves on only once no card in
                    // rows 1 and 2 reads as unprotected.
                    if(card != null)
                    {
                        actions.Add(new CommProtectRequest(card, this));
                    }
                    else stuffLeft--;

                    break;
                case 1:
                    actions.Add(new AddRoundEffectRequest(this));
                    stuffLeft--;
                    break;
            }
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
                    // Removes only ProtectedStatus entries whose fatherCard is this card.
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus)) 
                    {
                        statusToRemove.Add(status);
                    }
                }
                // A second loop is needed because statusList cannot change while it is being
                // enumerated.
                foreach (CommCardStatus sToRemove in statusToRemove)
                {
                    statusM.statusList.Remove(sToRemove);
                }
            }
        }
        // Removal is deferred through removeList; list 1 is checked before list 2.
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
