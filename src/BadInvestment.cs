/*
 * Round-effect card run as a per-frame state machine: CustomUpdate initialises on its first call,
 * then on each later call either advances the head of its actions queue or, when the queue is
 * empty, queues the next step counted down by stuffLeft. The steps take points from unprotected
 * cards in rows 4 and 5, pick up to two unprotected cards from row 3 (through a shuffle when there
 * are more than two), give each picked card a value increase and protection, and finally register
 * the card as a round effect. OnOwnerStartTurn strips the protection statuses this card created
 * and, if it sits in either round effect list, queues it for removal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class BadInvestment : RoundEffectCard
{
    /// <summary>
    /// Cards picked in step 3 and used one per idle frame in step 2; filled either directly or from
    /// the shuffle action's first two cards.
    /// </summary>
    private List<CommunityCard> cardsToProtect;

    /// <summary>
    /// Countdown of steps: 4 point loss, 3 pick, 2 boost and protect, 1 register, 0 finish. Each
    /// case changes it itself, so a case can run on several frames.
    /// </summary>
    private int stuffLeft = 4;

    public override void OnOwnerStartTurn()
    {
        // Covers board rows 0 to 6, so statuses this card left on a card that has since moved are
        // still found.
        for (int i1 = 0; i1 < 7; i1++)
        {
            foreach (GameObject item in CardManager.instance.cardsOnBoard[i1])
            {
                CommunityCard comm = item.GetComponent<CommunityCard>();
                CommCardStatusManager comm2 = item.GetComponent<CommCardStatusManager>();
                
                // Matches are collected first and removed afterwards, because removing from
                // statusList while foreach enumerates it throws. Only ProtectedStatus entries
                // whose fatherCard is this card go; protection from other cards stays.
                List<CommCardStatus> RemovableStatuses = new List<CommCardStatus>();
                foreach (CommCardStatus status in comm2.statusList)
                {
                    if(status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                    {
                        RemovableStatuses.Add(status);
                    }
                }
                
                foreach (CommCardStatus status in RemovableStatuses)
                {
                    comm2.statusList.Remove(status);
                }
            }
        }

        // Both branches queue the same removal; a card in neither list is left alone.
        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;

            // A fresh list per activation, so cards from an earlier run are not carried over.
            cardsToProtect = new List<CommunityCard>();
        }
        else if(actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction action = (CardShuffleAction)actions[0];
                // The shuffle's cardList[0] and [1] at exactly tick 245 become the cards to
                // protect; this is read before the action's own CustomUpdate, and a shuffle that
                // never reaches tick 245 leaves step 2 with nothing to boost.
                if(action.inProcess && action.processTicks == 245)
                {
                    cardsToProtect.Add(action.cardList[0]);
                    cardsToProtect.Add(action.cardList[1]);
                }
            }
            
            if(actions.Count > 0)
                actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            if(stuffLeft > 0)
            {
                switch (stuffLeft)
                {
                    case 4:
                        // Every card in rows 4 and 5 without ally protection goes into one -1
                        // points request; with none, nothing is queued but the step still counts
                        // down.
                        List<CommunityCard> cards = new List<CommunityCard>();
                    
                        for (int i1 = 4; i1 < 6; i1++)
                        {
                            foreach (GameObject item in CardManager.instance.cardsOnBoard[i1])
                            {
                                CommunityCard comm = item.GetComponent<CommunityCard>();
                                if(!comm.statusManager.allyProtected)
                                {
                                    cards.Add(comm);
                                }
                            }
                        }

                        if(cards.Count > 0)
                        {
                            actions.Add(new AddPointsToListRequest(cards , -1, this));
                        }

                        stuffLeft --;
                        break;

                    case 3:
                        List<string> names = new List<string>();
                        
                        foreach (GameObject item in CardManager.instance.cardsOnBoard[3])
                        {
                            CommunityCard comm = item.GetComponent<CommunityCard>();
                            if(!comm.statusManager.allyProtected)
                            {
                                names.Add(comm.cardID);
                            }
                        }
                        // More than two candidates: the shuffle request decides the pair, captured
                        // later by the tick-245 check. One or two candidates are taken directly.
                        // None sets stuffLeft to 0, which also skips the boost and the
                        // round-effect registration. Example: only A and B qualify, so both go to
                        // cardsToProtect and stuffLeft becomes 2.
                        if(names.Count > 2)
                        {
                            actions.Add(new CardShuffleRequest(names, 3));
                            stuffLeft -= 1;
                        }

                        else if(names.Count == 2)
                        {
                            cardsToProtect.Add(CardManager.instance.GetCommunityCardFromID(names[0]));
                            cardsToProtect.Add(CardManager.instance.GetCommunityCardFromID(names[1]));
                            stuffLeft -= 1;
                        }

                        else if(names.Count == 1)
                        {
                            cardsToProtect.Add(CardManager.instance.GetCommunityCardFromID(names[0]));
                            stuffLeft -= 1;
                        }

                        else
                        {
                            stuffLeft = 0;
                        }
                    break;

                    case 2:
                        // One card per idle frame: queues a value increase equal to that card's
                        // current value, then its protection, and drops it from the list.
                        // stuffLeft only falls on the frame the list is found empty, so two cards
                        // take three idle frames.
                        if(cardsToProtect.Count > 0)
                        {
                            actions.Add(new CommValueAddRequest(cardsToProtect[0],this,cardsToProtect[0].properties.value));
                            actions.Add(new CommProtectRequest(cardsToProtect[0],this));
                            cardsToProtect.RemoveAt(0);
                        }
                        else{
                            stuffLeft --;
                        }
                    break;

                    case 1:
                        // Queued after every boost and protect request, so registration comes
                        // last.
                        actions.Add(new AddRoundEffectRequest(this));
                        stuffLeft --;
                    break;
                }
                
            }
            else
            {
                // Reached on the first idle frame after stuffLeft hits 0.
                FinishAllCardActions();
            }
        }
    }

    public BadInvestment()
    {

    }
}
