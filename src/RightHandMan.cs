/*
 * A four-stage script counted down by stuffLeft, queuing work only while the action queue is
 * empty. The first call records whether rows 1 and 2 each hold a card that is neither
 * ally-protected nor frozen, and these flags decide which of rows 4 and 5 feed the first pick.
 * Stage 4 offers the cards holding the second-highest distinct value, and stage 3 offers
 * unprotected, unfrozen cards in the mirrored row 6 − p. Stage 2 swaps the two picks, and stage 1
 * drags the lowest-valued cards of row 3. Picks arrive through CardManager.selectedCard; the first
 * goes to card1 and the next to card2.
 */
using System.Collections.Generic;
using UnityEngine;

// Select a card holding the second highest value in rows 4 and 5.
// Swap that card with a card of the corresponding position of the other side.
// The lowest value card in row 3 is dragged to position 2 or 4.

public class RightHandMan : FactionCard
{
    private CommunityCard card1;
    private CommunityCard card2;

    /// <summary>
    /// haveRecs comes from row 2 and gates row 4, and haveLoyals comes from row 1 and gates row 5.
    /// This matches the mirror used later: 6 − 4 = 2 and 6 − 5 = 1.
    /// </summary>
    private bool haveRecs;
    private bool haveLoyals;

    /// <summary>
    /// Stage counter: 4 is the first pick, 3 the partner pick, 2 the swap, 1 the row 3 drag and 0
    /// the finish. A single decrement after the stage branches moves it on.
    /// </summary>
    private int stuffLeft = 4;

    public RightHandMan() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            foreach (GameObject tmp in CardManager.instance.cardsOnBoard[1])
            {
                CommunityCard card = tmp.GetComponent<CommunityCard>();
                if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                {
                    haveLoyals = true;
                }
            }
            foreach (GameObject tmp in CardManager.instance.cardsOnBoard[2])
            {
                CommunityCard card = tmp.GetComponent<CommunityCard>();
                if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                {
                    haveRecs = true;
                }
            }
        }
        else if (actions.Count > 0)
        {
            // Any selection made while an action is queued counts as a pick. The head action is
            // dropped, and the card fills card1 if that is still empty, otherwise card2.
            if (CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                actions.Remove(actions[0]);

                if (card1 == null)
                {
                    card1 = (CommunityCard)CardManager.instance.selectedCard;
                }
                else
                {
                    card2 = (CommunityCard)CardManager.instance.selectedCard;
                }

                CardManager.instance.selectedCard = null;
            }
            // Checked again because the removal above can leave the queue empty.
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (stuffLeft > 0)
        {
            if (stuffLeft == 4)
            {
                List<CommunityCard> possiblePicks = new List<CommunityCard>();

                if (haveRecs)
                {
                    foreach (GameObject tmp in CardManager.instance.cardsOnBoard[4])
                    {
                        CommunityCard card = tmp.GetComponent<CommunityCard>();
                        if (!card.statusManager.frozen && !card.statusManager.allyProtected)
                        {
                            possiblePicks.Add(card);
                        }
                    }
                }

                if (haveLoyals)
                {
                    foreach (GameObject tmp in CardManager.instance.cardsOnBoard[5])
                    {
                        CommunityCard card = tmp.GetComponent<CommunityCard>();
                        if (!card.statusManager.frozen && !card.statusManager.allyProtected)
                        {
                            possiblePicks.Add(card);
                        }
                    }
                }

                // One pass keeps the highest value and the highest value strictly below it. For
                // values 7, 9, 9, 5: 7 becomes the max; 9 moves 7 down to second; the repeated 9
                // is ignored; 5 is below 7. The result is secondMaxVal = 7.
                int maxVal = -1000;
                int secondMaxVal = -1500;
                // With fewer than two candidates there is no second value, so the script jumps
                // past the picks and the swap.
                if (possiblePicks.Count > 1)
                {
                    foreach (CommunityCard tmp in possiblePicks)
                    {
                        if (tmp.properties.value > maxVal)
                        {
                            secondMaxVal = maxVal;
                            maxVal = tmp.properties.value;
                        }
                        else if (tmp.properties.value < maxVal && tmp.properties.value > secondMaxVal)
                        {
                            secondMaxVal = tmp.properties.value;
                        }
                    }
                    List<CommunityCard> containsMax = new List<CommunityCard>();
                    foreach (CommunityCard tmp in possiblePicks)
                    {
                        if (tmp.properties.value == secondMaxVal)
                        {
                            containsMax.Add(tmp);
                        }
                    }
                    // containsMax is empty when no candidate holds secondMaxVal. For example, if
                    // all candidates share one value, secondMaxVal stays at -1000.
                    if (containsMax.Count > 0)
                    {
                        actions.Add(new CommSelectAction(containsMax, "SWAP"));
                    }
                    else
                    {
                        // Set to 2 so that the shared decrement below lands on 1. This skips the
                        // partner pick and the swap and goes straight to the row 3 drag.
                        stuffLeft = 2;
                    }
                }
                else
                {
                    stuffLeft = 2;
                }

            }
            else if (stuffLeft == 3)
            {
                int card1Pos = CardManager.instance.FindCurrentPosition(card1);
                // Mirrors card1's row: a card in row 4 is paired against row 2, and one in row 5
                // against row 1.
                card1Pos = 6 - card1Pos;
                List<CommunityCard> possibleCards = new List<CommunityCard>();

                foreach (GameObject tmp in CardManager.instance.cardsOnBoard[card1Pos])
                {
                    CommunityCard card = tmp.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                    {
                        possibleCards.Add(card);
                    }
                }

                actions.Add(new CommSelectAction(possibleCards, "SWAP"));

            }
            else if (stuffLeft == 2)
            {
                actions.Add(new SwapCommCardsRequest(card1, card2));
            }
            else if (stuffLeft == 1)
            {
                List<CommunityCard> possibleTargets = new List<CommunityCard>();
                foreach (GameObject tmp in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard card = tmp.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !card.statusManager.frozen)
                    {
                        possibleTargets.Add(card);
                    }
                }

                // Starts at 1000 so the first candidate replaces it. With no candidates,
                // containsMin stays empty and no drag is queued.
                int minVal = 1000;
                foreach (CommunityCard tmp in possibleTargets)
                {
                    if (tmp.properties.value < minVal)
                    {
                        minVal = tmp.properties.value;
                    }
                }

                // Every card tied for the lowest value is passed to the drag. For example, values
                // 3, 6 and 3 give two cards, both restricted to positions 2 and 4.
                List<CommunityCard> containsMin = new List<CommunityCard>();
                foreach (CommunityCard tmp in possibleTargets)
                {
                    if (tmp.properties.value == minVal)
                    {
                        containsMin.Add(tmp);
                    }
                }

                if (containsMin.Count > 0)
                {
                    int[] positions = new int[2];
                    positions[0] = 2;
                    positions[1] = 4;
                    actions.Add(new CommDragConsequence(containsMin, positions));
                }
            }
            // Shared decrement for all four stages; it also applies after a stage has set the
            // counter directly.
            stuffLeft--;
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
