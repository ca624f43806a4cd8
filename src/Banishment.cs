/*
 * Faction card that draws, then performs two swaps, each between one of the cards it drew and a
 * card on the board. Its first call records the first two deck cards as drawnCards; idle steps
 * then queue two draw requests and, for each swap, a pick from drawnCards, a pick of a board card
 * and a SwapCommCardsRequest. While actions are queued, any non-null CardManager selection counts
 * as the answer to the head selection: that action is removed and the card stored in cardSelected1
 * or cardSelected2. The second swap's board pick is limited to the side opposite the one the first
 * swap reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class Banishment : FactionCard
{
    /// <summary>
    /// Idle-step counters: two draws, then three steps per swap (pick a drawn card, pick a board
    /// card, swap).
    /// </summary>
    private int drawsLeft = 2;
    private int stuffLeftSwap1 = 3;
    private int stuffLeftSwap2 = 3;

    private CommunityCard cardSelected1;
    private CommunityCard cardSelected2;

    private List<CommunityCard> alreadySwappedCards;
    /// <summary>
    /// Captured before any draw request runs, from deckCards index 0 and 1; the card picked first
    /// is removed, so the second swap only offers what is left.
    /// </summary>
    private List<CommunityCard> drawnCards;

    // Does one of the two cards already swapped come from the opponent's player column
    private bool swappedWithOpponent = false;
    
    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;

            alreadySwappedCards = new List<CommunityCard>();

            drawnCards = new List<CommunityCard>();
            drawnCards.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
            drawnCards.Add(CardManager.instance.deckCards[1].GetComponent<CommunityCard>());
        }

        else if(actions.Count > 0)
        {
            if(actions.Count > 0)
            {
                // The head action is dropped as soon as a selection exists, and whether
                // cardSelected1 is null decides which slot the selection fills.
                if(CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();

                    CardManager.instance.cardButtonOn = false;
                    actions.Remove(actions[0]);
                    
                    if(cardSelected1 == null)
                    {
                        cardSelected1 = (CommunityCard)CardManager.instance.selectedCard;

                        // Removing it keeps the second swap's drawn-card choice from offering the
                        // card already used.
                        drawnCards.Remove(cardSelected1);
                    }
                    else
                    {
                        cardSelected2 = (CommunityCard)CardManager.instance.selectedCard;

                        // A position above 3 means row 4 or 5; the flag steers which rows the
                        // second swap may target.
                        if(CardManager.instance.FindCurrentPosition(cardSelected2) > 3)
                        {
                            swappedWithOpponent = true;
                        }
                    }

                    // Cleared so the same selection is not read again on the next frame.
                    CardManager.instance.selectedCard = null;
                }

                // Checked again because the selection branch may have removed the only queued
                // action.
                if(actions.Count > 0)
                    actions[0].CustomUpdate();
            }
        }

        else
        {
            CardManager.instance.DisableAllCardParticles();

            if(drawsLeft > 0)
            {
                drawsLeft --;
                actions.Add(new CommDrawRequestAction(3, "null"));
            }

            else if(stuffLeftSwap1 >= 3)
            {
                stuffLeftSwap1 --;
                actions.Add(new CommSelectAction(drawnCards , "SWAP", false));
            }

            else if(stuffLeftSwap1 == 2)
            {
                stuffLeftSwap1 --;
                
                List<CommunityCard> cards = new List<CommunityCard>();
                // Rows 1, 2, 4 and 5 only: row 3 is skipped and row 0 lies outside the loop.
                // Frozen or ally-protected cards are left out.
                for (int i = 1; i < 6; i++)
                {
                   if(i != 3)
                   {
                        foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cc = item.GetComponent<CommunityCard>();
                            if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                            {
                                cards.Add(cc);
                            }
                        }
                   }
                }

                // No board pick is queued if no drawn card was picked or no card qualifies; the
                // swap step then finds cardSelected2 null and queues nothing.
                if(cards.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(cards , "SWAP", false));
                }
            }

            else if(stuffLeftSwap1 == 1)
            {
                stuffLeftSwap1 --;

                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    alreadySwappedCards.Add(cardSelected1);
                    alreadySwappedCards.Add(cardSelected2);

                    // Both slots are cleared after queuing the swap so the second swap's picks
                    // start empty.
                    cardSelected1 = null;
                    cardSelected2 = null;
                }
            }
            
            else if(stuffLeftSwap2 >= 3)
            {
                stuffLeftSwap2 --;
                actions.Add(new CommSelectAction(drawnCards , "SWAP", false));
            }

            else if(stuffLeftSwap2 == 2)
            {
                stuffLeftSwap2 --;

                Debug.Log("Two things left to do");
                
                List<CommunityCard> cards = new List<CommunityCard>();

                int fromRow = 4;
                int toRow = 5;

                // Example: the first swap's board card was in row 4, so FindCurrentPosition gave
                // 4, the flag is set and only rows 1 and 2 are offered now; otherwise rows 4 and
                // 5.
                if(swappedWithOpponent)
                {
                    Debug.Log("Previous movement was on the opponent");

                    fromRow = 1;
                    toRow = 2;
                }

                for (int i = 1; i < 6; i++)
                {
                   if(i == fromRow || i == toRow)
                   {
                        foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cc = item.GetComponent<CommunityCard>();
                            if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                            {
                                cards.Add(cc);
                            }
                        }
                   }
                }

                if(cards.Count > 0  && cardSelected1 != null)
                {
                    Debug.Log("Add action");
                    actions.Add(new CommSelectAction(cards , "SWAP", false));
                }
            }

            else if(stuffLeftSwap2 == 1)
            {
                stuffLeftSwap2 --;

                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                }
            }

            else
            {
                FinishAllCardActions();
            }
        }
    }
}
