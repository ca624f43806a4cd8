/*
 * Performs up to two swaps, each between an unlocked card on board rows 1 to 5 and a card chosen
 * from the afterlife. Each swap is a chain of queued actions: a board select, then a revive
 * select, then a SwapWithAfterlifeRequest. CustomUpdate fills killedCard1 on the first pick and
 * killedCard2 on the second. Between and after the swaps it adjusts afterlifeCards, keeping the
 * first picked card out during the second swap and re-adding it at the end if it is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Criterion : FactionCard
{
    CommunityCard killedCard1;
    CommunityCard killedCard2;
    int swapsLeft = 2;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        // The select action is removed here directly. When it was the only action,
                        // the revive select queued below becomes the front action and runs at the
                        // end of this call.
                        actions.Remove(actions[0]);

                        if (killedCard1 == null)
                        {
                            killedCard1 = CardManager.instance.selectedCard;
                        }
                        else
                        {
                            killedCard2 = CardManager.instance.selectedCard;
                        }
                        actions.Add(new CommReviveSelect("SWAP"));
                        CardManager.instance.selectedCard = null;
                    }
                }
                else if (actions[0].GetType() == typeof(CommReviveSelect))
                {
                    CommReviveSelect c = (CommReviveSelect)actions[0];
                    
                    // revivedCard stays null until the player picks, and until then the revive
                    // select just keeps running. The swap pairs with killedCard2 when it is set,
                    // so the second pass swaps the second pick.
                    if (c.revivedCard != null)
                    {
                        c.FinishSelection();
                        if (killedCard2 == null)
                            actions.Add(new SwapWithAfterlifeRequest(killedCard1, c.revivedCard));
                        else
                            actions.Add(new SwapWithAfterlifeRequest(killedCard2, c.revivedCard));

                    }
                   
                }
                actions[0].CustomUpdate();
            }
            else
            {
                if(swapsLeft > 0)
                {
                    // Counting down before the candidates are built means a pass with no
                    // candidates still uses up one swap.
                    swapsLeft--;
                    if(killedCard1 != null)
                    {
                        // Taking killedCard1 out of afterlifeCards here keeps it out while the
                        // second swap is offered.
                        if (CardManager.instance.afterlifeCards.Contains(killedCard1.gameObject))
                        {
                            CardManager.instance.afterlifeCards.Remove(killedCard1.gameObject);
                        }
                        
                    }
                    List<CommunityCard> possibleKills = new List<CommunityCard>();
                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = item.GetComponent<CommunityCard>();
                            if(card.properties.isLocked == false)
                            {
                                possibleKills.Add(card);
                            }
                            
                        }
                    }
                    // A board candidate and an afterlife card are both needed; otherwise nothing
                    // is queued and the next call moves on.
                    if (possibleKills.Count > 0 && CardManager.instance.afterlifeCards.Count > 0)
                    {
                        actions.Add(new CommSelectAction(possibleKills, "SWAP", false));
                        
                    }
                }
                else
                {
                    // With two picks, killedCard1 is inserted at Count - 1, second from the end of
                    // afterlifeCards; with one pick it is appended.
                    if (killedCard1 != null)
                    {
                        if (killedCard2 != null)
                        {
                            if (!CardManager.instance.afterlifeCards.Contains(killedCard1.gameObject))
                            {
                                CardManager.instance.afterlifeCards.Insert(CardManager.instance.afterlifeCards.Count - 1, killedCard1.gameObject);
                            }
                        }
                        else
                        {
                            if (!CardManager.instance.afterlifeCards.Contains(killedCard1.gameObject))
                            {
                                CardManager.instance.afterlifeCards.Add(killedCard1.gameObject);
                            }
                        }
                    }
                    FinishAllCardActions();
                }

                
            }

        }
    }
}
