/*
 * Runs two swaps chosen by the player, then one draw, taking each step on an idle tick. The first
 * swap selects an unfrozen, non-protected card in row 2 and then one in row 5. The second swap
 * does the same with rows 1 and 4, and each pair is sent as a SwapCommCardsRequest. Selections
 * arrive through CardManager.selectedCard and are stored in cardSelected1, then cardSelected2.
 * After both swaps it queues a CommDrawRequestAction and finishes on the next idle tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rayven : FactionCard
{
    /// <summary>
    /// Each swap counts down 3 → 2 → 1 → 0: first selection, second selection, swap request. The
    /// counter drops even when a step queues nothing, so a skipped selection leaves the later steps
    /// with a null card and they queue nothing either.
    /// </summary>
    private int stuffLeftSwap1 = 3;
    private int stuffLeftSwap2 = 3;
    private int drawsLeft = 1;
    private CommunityCard cardSelected1;
    private CommunityCard cardSelected2;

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
                if(actions.Count > 0)
                {
                    // Any selection made while an action is pending removes the front action
                    // outright and fills the first empty selection slot.
                    if(CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        actions.Remove(actions[0]);
                        if(cardSelected1 == null)
                        {
                            cardSelected1 = (CommunityCard)CardManager.instance.selectedCard;
                        } 
                        else 
                        {
                            cardSelected2 = (CommunityCard)CardManager.instance.selectedCard;
                        }
                        
                        // Clearing the selection stops the same card from being stored again on
                        // the next tick.
                        CardManager.instance.selectedCard = null;
                    }
                    if(actions.Count > 0)
                    {
                        actions[0].CustomUpdate();
                    }
                }

                
                return;
            }

            CardManager.instance.DisableAllCardParticles();

            // The first selection is offered only if row 5 also holds an eligible card to swap
            // with; enemyAmount only counts those cards and keeps none.
            if (stuffLeftSwap1 >= 3)
            {
                stuffLeftSwap1--;
                List<CommunityCard> possibleToSwap = new List<CommunityCard>();
                int enemyAmount = 0;
                foreach(GameObject card in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        possibleToSwap.Add(cc);
                    }
                }
                foreach(GameObject card in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        enemyAmount++;
                    }
                }
                if (possibleToSwap.Count > 0 && enemyAmount > 0)
                {
                    actions.Add(new CommSelectAction(possibleToSwap, "SWAP", false));
                }
            }
            else if (stuffLeftSwap1 == 2)
            {
                stuffLeftSwap1--;
                List<CommunityCard> possibleToSwap = new List<CommunityCard>();
                foreach(GameObject card in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        possibleToSwap.Add(cc);
                    }
                }
                // The second pick is skipped when no first card was chosen.
                if (possibleToSwap.Count > 0 && cardSelected1 != null) 
                {
                    actions.Add(new CommSelectAction(possibleToSwap, "SWAP", false));
                }
            }
            else if (stuffLeftSwap1 == 1)
            {
                stuffLeftSwap1--;
                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    // Both slots are cleared so the second swap starts with empty selections.
                    cardSelected1 = null;
                    cardSelected2 = null;
                }
            }
            else if (stuffLeftSwap2 >= 3)
            {
                // The second swap mirrors the first, with row 1 as the source and row 4 as the
                // partner.
                stuffLeftSwap2--;
                List<CommunityCard> possibleToSwap = new List<CommunityCard>();
                int enemyAmount = 0;
                foreach(GameObject card in CardManager.instance.cardsOnBoard[1])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        possibleToSwap.Add(cc);
                    }
                }
                foreach(GameObject card in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected  && !cc.statusManager.frozen)
                    {
                        enemyAmount++;
                    }
                }
                if (possibleToSwap.Count > 0 && enemyAmount > 0)
                {
                    actions.Add(new CommSelectAction(possibleToSwap, "SWAP", false));
                }
            }
            else if (stuffLeftSwap2 == 2)
            {
                stuffLeftSwap2--;
                List<CommunityCard> possibleToSwap = new List<CommunityCard>();
                foreach(GameObject card in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard cc = card.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        possibleToSwap.Add(cc);
                    }
                }
                if (possibleToSwap.Count > 0 && cardSelected1 != null) 
                {
                    actions.Add(new CommSelectAction(possibleToSwap, "SWAP", false));
                }
            }
            else if (stuffLeftSwap2 == 1)
            {
                stuffLeftSwap2--;
                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                }
            }
            else if (drawsLeft > 0)
            {
                drawsLeft--;
                // Queued once after both swaps; with drawsLeft at 0, the next idle tick goes to
                // FinishAllCardActions.
                actions.Add(new CommDrawRequestAction(4, "null"));
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
