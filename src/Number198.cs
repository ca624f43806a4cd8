/*
 * Runs a five-step effect: it revives two random afterlife cards, drags the cards in plateauCards
 * twice, then lets the player kill one card. stuffLeft counts from 5 down to 0, and it advances
 * only when the actions queue is empty. The first drag step records plateauCards in cardsRevived.
 * The second drag step reads those cards' current positions to choose targets, and the kill step
 * uses their colours to exclude candidates. A pick from the kill prompt becomes a CardKillRequest
 * appended behind the selection action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Number198 : FactionCard
{
    /// <summary>
    /// Steps 5 and 4 revive, 3 and 2 drag, 1 offers the kill, and 0 finishes.
    /// </summary>
    private int stuffLeft = 5;
    /// <summary>
    /// Set to the cardID of each card queued for revive.
    /// </summary>
    private string prevCardRevivedID= string.Empty;
    /// <summary>
    /// Snapshot of plateauCards taken at step 3; the later drag and kill steps read positions and
    /// colours from it.
    /// </summary>
    private List<CommunityCard> cardsRevived = new List<CommunityCard>();
    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if((actions[0].GetType()==typeof(CommSelectAction)) &&  CardManager.instance.selectedCard!=null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction)actions[0]).FinishSelection();
                    // The kill is appended at the end of the queue, so it runs after the selection
                    // action leaves the head.
                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;
                }
                // The head is updated in the same call, including the selection just finished.
                actions[0].CustomUpdate();
            }
            else
            {
                if(stuffLeft>3)
                {
                    stuffLeft--;
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        CommunityCard temp;
                        // Draws again while the drawn card's object is in plateauCards.
                        // Random.Range excludes its upper bound, so the index stays inside the
                        // afterlife list.
                        do
                        {
                            int randomCard = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                            temp = CardManager.instance.afterlifeCards[randomCard].GetComponent<CommunityCard>();
                        } while (CardManager.instance.plateauCards.Contains(temp.gameObject));
                        // Each revive step passes 7 to CardReviveRequest.
                        actions.Add(new CardReviveRequest(temp, 7));
                        prevCardRevivedID = temp.cardID;
                    }
                }
                else
                {
                    if(stuffLeft==3)
                    {
                        stuffLeft--;
                        if(CardManager.instance.plateauCards.Count>0)
                        {
                            List<CommunityCard> tempCards = new List<CommunityCard>();
                            // Rebuilt here so cardsRevived matches plateauCards at this moment.
                            cardsRevived = new List<CommunityCard>();
                            foreach (GameObject objetoActual in CardManager.instance.plateauCards)
                            {
                                CommunityCard commCard = objetoActual.GetComponent<CommunityCard>();
                                cardsRevived.Add(commCard);
                                tempCards.Add(commCard);
                            }
                            // The first drag offers movements 0, 2, 4 and 6.
                            int[] movements = { 0, 2, 4, 6 };
                            string text = "PossibleDrags: ";
                            foreach(CommunityCard card in tempCards)
                            {
                                text += card.properties.cardName + " // ";
                            }
                            actions.Add(new CommDragConsequence(tempCards, movements));
                        }
                    }
                    else
                    {
                        if(stuffLeft==2)
                        {
                            stuffLeft--;
                            if (CardManager.instance.plateauCards.Count > 0)
                            {
                                List<CommunityCard> tempCards = new List<CommunityCard>();
                                foreach (GameObject objetoActual in CardManager.instance.plateauCards)
                                {
                                    CommunityCard commCard = objetoActual.GetComponent<CommunityCard>();
                                    tempCards.Add(commCard);
                                }
                                // If any recorded card now sits at position 0 or 6, the second
                                // drag offers 2 and 4; otherwise it offers 0 and 6. For example, a
                                // card dragged to 6 in step 3 leads to {2, 4}.
                                bool revivedInCorner = false;
                                foreach (CommunityCard commCard in cardsRevived)
                                {
                                    int position = CardManager.instance.FindCurrentPosition(commCard);
                                    if(position==0 || position==6)
                                    {
                                        revivedInCorner = true;
                                    }
                                }
                                if(revivedInCorner)
                                {
                                    int[] movements = { 2, 4 };
                                    actions.Add(new CommDragConsequence(tempCards, movements));
                                }
                                else
                                {
                                    int[] movements = { 0,  6 };
                                    actions.Add(new CommDragConsequence(tempCards, movements));
                                }
                            }
                        }
                        else
                        {
                            if(stuffLeft==1)
                            {
                                stuffLeft--;
                                List<CommunityCard> killList = new List<CommunityCard>();
                                // Kill candidates come only from rows 1 to 5, so rows 0 and 6 are
                                // never offered.
                                for(int i=1;i<6;i++)
                                {
                                    foreach(GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
                                    {
                                        CommunityCard commCard = objetoActual.GetComponent<CommunityCard>();
                                        bool canBeKilled = true;
                                        // A card sharing its colour with any recorded card is
                                        // excluded, as is any ally-protected card.
                                        foreach(CommunityCard revivedCard in cardsRevived)
                                        {
                                            if(commCard.properties.cardColor==revivedCard.properties.cardColor)
                                            {
                                                canBeKilled = false;
                                            }
                                        }
                                        if(commCard.statusManager.allyProtected)
                                        {
                                            canBeKilled = false;
                                        }
                                        if(canBeKilled)
                                        {
                                            killList.Add(commCard);
                                        }
                                    }
                                }
                                // With no candidates nothing is queued, and the next call
                                // finishes.
                                if(killList.Count>0)
                                {
                                    actions.Add(new CommSelectAction(killList, "KILL"));
                                }
                            }
                            else
                            {
                                FinishAllCardActions();
                            }
                        }
                    }
                }
            }
        }
    }
}
