/*
 * Runs a four-step effect on one player-chosen card, then stays active as a round effect. The
 * player selects an unprotected card from rows 1 to 5, and the pick is captured in selectedCard in
 * the same call it is made. That card then receives a CommValueAddRequest with 18 and a
 * CommProtectRequest, and the card registers as a round effect. OnOwnerStartTurn strips the
 * ProtectedStatus entries this card added and queues the card in removeList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Phobia : RoundEffectCard
{
    /// <summary>
    /// The card picked in step 4; steps 3 and 2 both target it.
    /// </summary>
    CommunityCard selectedCard;
    /// <summary>
    /// Counts 4 → 0: select, add value, protect, register, finish.
    /// </summary>
    private int stuffLeft = 4 ;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            inProcess = true;
            // Cleared on the first call so no earlier pick carries over.
            selectedCard = null;
            CardManager.instance.selectedCard = null;
        }
        else
        {
            if(actions.Count>0)
            {
                // Closes the selection as soon as the player clicks, before the head action
                // updates.
                if((actions[0].GetType()==typeof(CommSelectAction)) && CardManager.instance.selectedCard!=null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction)actions[0]).FinishSelection();
                    selectedCard = (CommunityCard)CardManager.instance.selectedCard;
                    CardManager.instance.selectedCard = null;
                }
                if(actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }

            }
            else
            {
                if(stuffLeft == 4)
                {
                    stuffLeft--;
                    List<CommunityCard> tempCommCards= new List<CommunityCard>();
                    for(int i=1;i<6;i++)
                    {
                        foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard commCard = objetoActual.GetComponent<CommunityCard>();
                            if(!commCard.statusManager.allyProtected)
                            {
                                tempCommCards.Add(commCard);
                            }
                    
                        }
                    }
                    // If no card qualifies, no selection is queued.
                    if(tempCommCards.Count>0)
                    {
                        actions.Add(new CommSelectAction(tempCommCards, "SELECT"));
                        //GO TO STUFF 3
                    }
                }
                else if(stuffLeft==3)
                {
                    // Runs only after the selection action has left the queue, so selectedCard
                    // already holds the pick.
                    actions.Add(new CommValueAddRequest(selectedCard,this,18));
                    stuffLeft--;
                }
                else if(stuffLeft == 2)
                {
                    actions.Add(new CommProtectRequest(selectedCard, this));
                    stuffLeft--;
                }
                else if(stuffLeft == 1)
                {
                    // Registering as a round effect is what later makes OnOwnerStartTurn run for
                    // this card.
                    actions.Add(new AddRoundEffectRequest(this));
                    stuffLeft--;
                }
                else
                {                    
                    FinishAllCardActions();
                }
            }
        }
    }
    public override void OnOwnerStartTurn()
    {
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard temp = objetoActual.GetComponent<CommunityCard>();
                CommCardStatusManager commCardStatusManager = objetoActual.GetComponent<CommCardStatusManager>();
                List<CommCardStatus> removingList = new List<CommCardStatus>();
                foreach (CommCardStatus stat in commCardStatusManager.statusList)
                {
                    // Only protection granted by this card is stripped; statuses from other cards
                    // stay.
                    if (stat.fatherCard == (FactionCard)this && stat.GetType() == typeof(ProtectedStatus))
                    {
                        removingList.Add(stat);
                    }
                }
                // Removal happens in a second loop, because changing statusList while the first
                // loop enumerates it would throw.
                foreach (CommCardStatus stat2 in removingList)
                {
                    commCardStatusManager.statusList.Remove(stat2);
                }
            }
        }
        // The else-if adds the card to removeList once, even if both lists contained it.
        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add((RoundEffectCard)this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add((RoundEffectCard)this);
        }
    }
}
