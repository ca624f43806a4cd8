/*
 * Runs two swap rounds between cards in row 2 and row 5 as a state machine called once per update.
 * Each round queues a pick from row 2, then a pick from row 5, then a SwapCommCardsRequest for the
 * pair. The stuffLeftSwap1 counter drives the first round and stuffLeftSwap2 the second; the
 * second starts only after the first reaches 0. The picked cards are held in cardSelected1 and
 * cardSelected2 between calls. alreadySwappedCards holds the first pair so the second round's card
 * lists leave it out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Transference : FactionCard
{
    /// <summary>
    /// Filled by the first pick of a round; cleared after the first swap so the second round fills
    /// it again.
    /// </summary>
    CommunityCard cardSelected1;
    CommunityCard cardSelected2;
    /// <summary>
    /// Created when the effect starts. It is filled only after the first swap and is read by the
    /// second round's filters.
    /// </summary>
    List<CommunityCard> alreadySwappedCards;
    int stuffLeftSwap1 = 3;
    int stuffLeftSwap2 = 3;
    public Transference()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
            alreadySwappedCards = new List<CommunityCard>();
        }
        else if(actions.Count > 0)
        {
			if(actions.Count > 0)
			{
                // When the player has picked a card, the pending select action is removed from the
                // queue directly. The pick goes into slot 1 if that slot is empty, otherwise into
                // slot 2.
                if(CardManager.instance.selectedCard != null)
	 			{
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    actions.Remove(actions[0]);
                    if(cardSelected1 == null)
                    {
                        cardSelected1 = (CommunityCard) CardManager.instance.selectedCard;
                    }
                    else
                    {
                        cardSelected2 = (CommunityCard) CardManager.instance.selectedCard;
                    }
	 				// Clearing the selection stops the same pick from being taken again on the
	 				// next call.
	 				CardManager.instance.selectedCard = null;
	 			}
				if(actions.Count > 0)
				{
					actions[0].CustomUpdate();
				}
			}
        }
        else
        {
			CardManager.instance.DisableAllCardParticles();
            // The comparison is >= rather than ==, so any starting value of 3 or more enters this
            // step.
            if(stuffLeftSwap1 >= 3)
            {
                stuffLeftSwap1--;

                List<CommunityCard> cardList1 = new List<CommunityCard>();
                // Row 5 is only counted here. The first pick is offered only when both rows have
                // an unprotected, unfrozen card, so a pair can be completed.
                int cardList2Count = 0;

                foreach(GameObject gm in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        cardList1.Add(card);
                    }
                }
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        cardList2Count++;
                    }
                }
                if(cardList1.Count > 0 && cardList2Count > 0)
                {
                    actions.Add(new CommSelectAction(cardList1, "SWAP", false));
                }
            }

            else if(stuffLeftSwap1 == 2)
            {
                stuffLeftSwap1--;
                List<CommunityCard> cardList1 = new List<CommunityCard>();
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        cardList1.Add(card);
                    }
                }

                // The row-5 pick is offered only if the row-2 pick actually happened; otherwise
                // the round queues nothing until its swap step.
                if(cardList1.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(cardList1, "SWAP", false));
                }
            }

            else if(stuffLeftSwap1 == 1)
            {
                stuffLeftSwap1--;

                // The swap needs both picks. The pair is recorded and both slots are cleared, so
                // the second round starts with an empty pair.
                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    alreadySwappedCards.Add(cardSelected1);
                    alreadySwappedCards.Add(cardSelected2);
                    cardSelected1 = null;
                    cardSelected2 = null;
                }
            }

            else if(stuffLeftSwap2 >= 3)
            {
                stuffLeftSwap2--;

                List<CommunityCard> cardList1 = new List<CommunityCard>();
                int cardList2Count = 0;

                foreach(GameObject gm in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    // The second round leaves out cards swapped in the first round. For example,
                    // if card A moved between rows in the first swap, A cannot be picked again
                    // here.
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen
                        && !alreadySwappedCards.Contains(card))
                    {
                        cardList1.Add(card);
                    }
                }
                // This count does not check alreadySwappedCards, unlike the row-5 list built in
                // the next step.
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        cardList2Count++;
                    }
                }
                if(cardList1.Count > 0 && cardList2Count > 0)
                {
                    actions.Add(new CommSelectAction(cardList1, "SWAP", false));
                }
            }

            else if(stuffLeftSwap2 == 2)
            {
                stuffLeftSwap2--;
                List<CommunityCard> cardList1 = new List<CommunityCard>();
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected
                        && !card.statusManager.frozen
                        && !alreadySwappedCards.Contains(card))
                    {
                        cardList1.Add(card);
                    }
                }

                // As in the first round, the row-5 pick depends on a row-2 pick having been made.
                if(cardList1.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(cardList1, "SWAP", false));
                }
            }

            else if(stuffLeftSwap2 == 1)
            {
                stuffLeftSwap2--;

                // The second pair is neither recorded nor cleared, because no later round reads
                // it.
                if(cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                }
            }

			else
			{
                // This step is reached only when both counters are at 0 or below.
                FinishAllCardActions();
			}
		}
    }
}
