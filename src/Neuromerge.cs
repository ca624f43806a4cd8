/*
 * Runs a seven-step picking effect, then stays active as a round effect until its owner's next
 * turn. CustomUpdate lets the player pick up to three cards from rows 1 and 2 through
 * CommSelectAction, storing each pick in pickedCards in the same call the player chooses it. Later
 * steps use the picks: they transfer value onto the last pick, protect the highest-valued pick,
 * kill the lowest-valued one and register the card as a round effect. OnOwnerStartTurn then strips
 * the ProtectedStatus entries this card added and queues the card for removal from whichever
 * round-effect list holds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Neuromerge : RoundEffectCard
{
    /// <summary>
    /// Cards chosen in steps 7, 6 and 5, in pick order; the list is reset on the first CustomUpdate
    /// call. Order matters, because the last pick receives value in step 4.
    /// </summary>
    List<CommunityCard> pickedCards;
    /// <summary>
    /// Step counter read by the switch below: 7 to 5 select, 4 transfers value, 3 protects, 2
    /// kills, 1 registers the round effect, 0 finishes.
    /// </summary>
    private int stuffLeft = 7;
    public override void OnOwnerStartTurn()
    {
        // Scans every board row, 0 through 6.
        for(int i = 0;i<7;i++)
        {
            foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard temp = objetoActual.GetComponent<CommunityCard>();
                CommCardStatusManager commCardStatusManager = objetoActual.GetComponent<CommCardStatusManager>();
                // Matches are collected first and removed afterwards, because removing from
                // statusList while a foreach enumerates it would throw.
                List<CommCardStatus> removingList = new List<CommCardStatus>();
                foreach(CommCardStatus stat in commCardStatusManager.statusList)
                {
                    // Only ProtectedStatus entries whose fatherCard is this card are removed;
                    // other statuses, and protection from other cards, stay.
                    if(stat.fatherCard==(FactionCard)this && stat.GetType()==typeof(ProtectedStatus))
                    {
                        removingList.Add(stat);
                    }
                }
                foreach(CommCardStatus stat2 in removingList)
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
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            pickedCards = new List<CommunityCard>();
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {

            if (actions.Count > 0)
            {
                // When the head action is a selection and the player has clicked a card, the
                // selection is closed and the pick recorded before the head action is updated.
                if(actions[0].GetType()==typeof(CommSelectAction) && CardManager.instance.selectedCard!=null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction)actions[0]).FinishSelection();
                    CommunityCard tempCard = (CommunityCard)CardManager.instance.selectedCard;
                    pickedCards.Add(tempCard);
                    CardManager.instance.selectedCard = null;
                }
                // Checked again so the head is updated only if the queue still holds an action
                // after the selection handling.
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                //CUSTOM METHOD------------------------------------------------
                if(stuffLeft>0)
                {
                    switch(stuffLeft)
                    {
                        case 5:
                        case 6:
                        case 7:
                            // Candidates are unprotected cards in rows 1 and 2 that are not
                            // already in pickedCards, so no card can be picked twice.
                            List<CommunityCard> tempCards = new List<CommunityCard>();
                            for (int i = 1; i < 3; i++)
                            {
                                foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
                                {
                                    CommunityCard commCard = objetoActual.GetComponent<CommunityCard>();
                                    if(!commCard.statusManager.allyProtected && !pickedCards.Contains(commCard))
                                    {
                                        tempCards.Add(commCard);
                                    }
                                }
                            }
                            string selectingText = "TAKE VALUE";
                            // The prompt switches to "ADD VALUE" on the final pick (stuffLeft 5),
                            // or when only one candidate is left. This matches step 4, where the
                            // last pick receives the others' value.
                            if(stuffLeft == 5 || tempCards.Count == 1)
                            {
                                selectingText = "ADD VALUE";
                            }
                            // With no candidates no selection is queued, yet stuffLeft still drops
                            // below, so that pick is skipped.
                            if(tempCards.Count>0)
                            {
                                actions.Add((MoWAction)new CommSelectAction(tempCards, selectingText, false));
                            }
                            
                            break;
                        case 4:
                            // Example: picks valued 3, 4 and 2 give the third card 3 + 4 = 7. With
                            // two picks, the second card receives the first card's value; with
                            // fewer than two picks, no transfer is queued.
                            if(pickedCards.Count==3)
                            {
                                int value1 = pickedCards[0].properties.value+pickedCards[1].properties.value;
                                actions.Add((MoWAction)new CommValueAddRequest(pickedCards[2],this,value1));
                            }
                            else if (pickedCards.Count == 2)
                            {
                                int value1 = pickedCards[0].properties.value;
                                actions.Add((MoWAction)new CommValueAddRequest(pickedCards[1], this, value1));
                            }
                            break;
                        case 3:
                            // Step 3 runs only once the queue is empty, so the step 4 request has
                            // left the queue before values are compared.
                            if(pickedCards.Count>0)
                            {
                                CommunityCard tempCard = null;
                                // Starts from -5000, and the strict > comparison keeps the
                                // earliest pick when values tie.
                                int currentValue = -5000;
                                foreach(CommunityCard commCard in pickedCards)
                                {
                                    if(commCard.properties.value>currentValue)
                                    {
                                        currentValue = commCard.properties.value;
                                        tempCard = commCard;
                                    }
                                }

                                actions.Add(new CommProtectRequest(tempCard, this));
                            }
                            break;
                        case 2:
                            // A kill needs at least two picks, so a single pick is never killed.
                            // The strict < comparison picks the earliest lowest value; for picks
                            // valued 5 and 9, the 5 is killed.
                            if(pickedCards.Count>1)
                            {
                                CommunityCard cardToKill = null;
                                int minimumValue = 5000;
                                foreach(CommunityCard commCard in pickedCards)
                                {
                                    if(commCard.properties.value<minimumValue)
                                    {
                                        minimumValue = commCard.properties.value;
                                        cardToKill = commCard;
                                    }
                                }

                                actions.Add(new CardKillRequest(cardToKill.cardID));
                            }
                            break;
                        case 1:
                            // Registering as a round effect is what later makes OnOwnerStartTurn
                            // run for this card.
                            actions.Add(new AddRoundEffectRequest(this));
                            break;
                    }
                    // Decrements after every case, including cases that queued nothing.
                    stuffLeft--;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }    
}
