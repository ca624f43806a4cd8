/*
 * A faction card that runs up to three swaps between board cards and then one drag. Each swap is a
 * three-stage countdown: pick a card from rows 1–2, pick one from row 3 (rows 4–5 in the third
 * swap), then queue a SwapCommCardsRequest if both picks exist. The pending-action branch records
 * picks into cardSelected1 and then cardSelected2, and alreadySwappedCards keeps later swaps from
 * reusing cards. Every call does one step, because queued actions are handled first and the
 * else-if chain advances only one counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Presha : FactionCard
{
    // ! Posibilidad de mover en ambas filas IZQ y DER
    private int stuffLeftSwap1 = 3;
    /// <summary>
    /// Each swap counter goes 3 → 2 → 1 → 0, and the checks below read &gt;= 3, == 2 and == 1 to
    /// choose the stage.
    /// </summary>
    private int stuffLeftSwap2 = 3;
    private int stuffLeftSwap3 = 3;
    /// <summary>
    /// A single final drag, applied to the second card picked in the third swap.
    /// </summary>
    private int dragsLeft = 1;
    private CommunityCard cardSelected1 = null;
    private CommunityCard cardSelected2 = null;
    /// <summary>
    /// Created on the first call. From the second swap on, cards listed here are excluded from the
    /// candidates.
    /// </summary>
    private List<CommunityCard> alreadySwappedCards;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            alreadySwappedCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions.Count > 0)
            {
                // A selection finishes the head action. The first pick fills cardSelected1 and the
                // next fills cardSelected2, so picks must arrive in that order. Nothing advances
                // until a card is selected.
                if (CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    actions.Remove(actions[0]);
                    if (cardSelected1 == null)
                    {
                        cardSelected1 = (CommunityCard)CardManager.instance.selectedCard;
                    }
                    else
                    {
                        cardSelected2 = (CommunityCard)CardManager.instance.selectedCard;
                    }
                    CardManager.instance.selectedCard = null;
                }
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
        }
        else
        {
            // Particles are turned off before each new stage sets up its candidates.
            CardManager.instance.DisableAllCardParticles();
            // ! Selecciona 3 a la izquierda
            if(stuffLeftSwap1 >= 3)
            {
                // Candidates exclude ally-protected and frozen cards. If none qualify, no action
                // is queued and cardSelected1 stays null, so the next two stages of this swap
                // queue nothing.
                stuffLeftSwap1--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[1])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                    {
                        listToPass.Add(card);
                    }
                }
                foreach (GameObject go in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                    {
                        listToPass.Add(card);
                    }
                }
                if (listToPass.Count > 0)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Selecciona 1 a la Derecha
            else if (stuffLeftSwap1 == 2)
            {
                stuffLeftSwap1--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                    {
                        listToPass.Add(card);
                    }
                }
                // The second pick is offered only when the first pick was made.
                if (listToPass.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Swapea
            else if (stuffLeftSwap1 == 1)
            {
                stuffLeftSwap1--;
                // Without both picks the swap is skipped. Both fields are cleared either way, so
                // the next swap starts fresh.
                if (cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    alreadySwappedCards.Add(cardSelected1);
                    alreadySwappedCards.Add(cardSelected2);
                }
                cardSelected1 = null;
                cardSelected2 = null;
            }
            // ! Selecciona 3 a la izquierda
            else if (stuffLeftSwap2 >= 3)
            {
                stuffLeftSwap2--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[1])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    // From the second swap on, cards already swapped are also left out.
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                foreach (GameObject go in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                if (listToPass.Count > 0)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Selecciona 1 a la Derecha
            else if (stuffLeftSwap2 == 2)
            {
                stuffLeftSwap2--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                if (listToPass.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Swapea
            else if (stuffLeftSwap2 == 1)
            {
                stuffLeftSwap2--;
                if (cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    alreadySwappedCards.Add(cardSelected1);
                    alreadySwappedCards.Add(cardSelected2);
                }
                cardSelected1 = null;
                cardSelected2 = null;
            }
            // ! Selecciona 3 a la izquierda
            else if (stuffLeftSwap3 >= 3)
            {
                stuffLeftSwap3--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[1])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                foreach (GameObject go in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                if (listToPass.Count > 0)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Selecciona 1 a la Derecha
            else if (stuffLeftSwap3 == 2)
            {
                stuffLeftSwap3--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                // The third swap's second pick comes from rows 4 and 5 instead of row 3.
                foreach (GameObject go in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                foreach (GameObject go in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen && !alreadySwappedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
                if (listToPass.Count > 0 && cardSelected1 != null)
                {
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
            // ! Swapea
            else if (stuffLeftSwap3 == 1)
            {
                stuffLeftSwap3--;
                // Unlike the first two swaps, the picks are not cleared here, so cardSelected2
                // carries over into the drag stage below.
                if (cardSelected1 != null && cardSelected2 != null)
                {
                    actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
                    alreadySwappedCards.Add(cardSelected1);
                    alreadySwappedCards.Add(cardSelected2);
                }
            }
            else if (dragsLeft > 0 && cardSelected2 != null)
            {
                // The drag runs only when the third swap got its second pick, and that card may
                // only be moved to position 0. If the pick is missing, the card finishes instead.
                dragsLeft--;
                List<CommunityCard> listToPass = new List<CommunityCard>();
                listToPass.Add(cardSelected2);

                int[] allowedStuff = new int[1] { 0 };
                actions.Add(new CommDragConsequence(listToPass, allowedStuff, false));
            }
            else
            {
                // Reached after the drag, or when the drag could not be offered. By now every swap
                // counter is 0.
                FinishAllCardActions();
            }
        }
    }
}
