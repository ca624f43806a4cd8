/*
 * Moves up to two community cards into row 3, then swaps up to two random row-3 cards back toward
 * the rows those moves came from, taking one step per idle tick. Swap candidates from row 3 are
 * collected once on the first tick, before any drag, so cards dragged into row 3 later are never
 * swap candidates. Between steps it counts the cards in rows 0–6 and compares the counts to find
 * the row each drag took a card from, storing it in position1 and position2 for the swaps. When no
 * step applies it removes itself from the pending faction cards and sets timeCounter to -1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pseudocide_WRONG : FactionCard
{
    /// <summary>
    /// possibleMoves is rebuilt for each drag and then reused as the one-card list for each swap.
    /// </summary>
    private List<CommunityCard> possibleMoves;
    private List<CommunityCard> possibleSwaps;
    /// <summary>
    /// Set when the second drag has no candidates, so only the first swap runs.
    /// </summary>
    private bool onlyOneSwap = false;
    private int movementsLeft = 2;
    private int swapsLeft = 2;
    private int position1 = -1;
    private int position2 = -1;
    /// <summary>
    /// Drag target for both moves: row 3 only.
    /// </summary>
    private int[] positions = { 3 };
    /// <summary>
    /// Per-row card counts taken before the first drag, after it and after the second; a row whose
    /// count drops between two snapshots is the row a drag took from.
    /// </summary>
    private int[] initialCards = new int[7];
    private int[] cardsAfterMov1 = new int[7];
    private int[] cardsAfterMov2 = new int[7];

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            possibleMoves = new List<CommunityCard>();
            possibleSwaps = new List<CommunityCard>();

            foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard cc = card.GetComponent<CommunityCard>();
                if (!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                {
                    possibleSwaps.Add(cc);
                }
            }
        }
        else
        {
            // A new step is chosen only when no action is pending; otherwise the front action is
            // advanced on each tick.
            if (actions.Count == 0)
            {
                CardManager.instance.DisableAllCardParticles();

                if (movementsLeft == 2)
                {
                    movementsLeft--;
                    possibleMoves.Clear();

                    // Only the number of cards per row is used here, never the cards themselves.
                    for (int i = 0; i < 7; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            initialCards[i]++;
                        }
                    }

                    // Candidates come from rows 1–2 and 4–5, skipping ally-protected or frozen
                    // cards.
                    for (int i = 1; i < 3; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cc = card.GetComponent<CommunityCard>();
                            if (!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                            {
                                possibleMoves.Add(cc);
                            }
                        }
                    }
                    for (int i = 4; i < 6; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cc = card.GetComponent<CommunityCard>();
                            if (!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                            {
                                possibleMoves.Add(cc);
                            }
                        }
                    }

                    if (possibleMoves.Count > 0)
                    {
                        actions.Add(new CommDragConsequence(possibleMoves, positions));
                    }
                    else
                    {
                        // With nothing to move, both counters are zeroed so the next idle tick
                        // falls through to the final branch and ends the card.
                        movementsLeft = 0;
                        swapsLeft = 0;
                    }
                }
                else if (movementsLeft == 1)
                {
                    movementsLeft--;
                    possibleMoves.Clear();

                    for (int i = 0; i < 7; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            cardsAfterMov1[i]++;
                        }
                    }

                    // Finds the row that lost a card; if several did, the highest index wins, and
                    // if none did, position1 stays -1. Example: row 2 going from 3 cards to 2 sets
                    // position1 to 2.
                    for (int i = 0; i < 7; i++)
                    {
                        if (cardsAfterMov1[i] < initialCards[i])
                        {
                            position1 = i;
                        }
                    }

                    for (int i = 1; i < 3; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard cc = card.GetComponent<CommunityCard>();
                            if (!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                            {
                                possibleMoves.Add(cc);
                            }
                        }
                    }
                    // Rows 4–5 are offered for the second drag only when position1 is below 3,
                    // which includes the undetected value -1.
                    if (position1 < 3)
                    {
                        for (int i = 4; i < 6; i++)
                        {
                            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                            {
                                CommunityCard cc = card.GetComponent<CommunityCard>();
                                if (!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                                {
                                    possibleMoves.Add(cc);
                                }
                            }
                        }
                    }

                    if (possibleMoves.Count > 0)
                    {
                        actions.Add(new CommDragConsequence(possibleMoves, positions));
                    }
                    else
                    {
                        // swapsLeft stays at 2, so the first swap still runs but the second swap
                        // branch is blocked.
                        onlyOneSwap = true;
                    }
                }
                else if (movementsLeft == 0 && swapsLeft == 2 && possibleSwaps.Count > 0)
                {
                    // The first swap runs only after both moves, and only if row-3 candidates
                    // remain.
                    swapsLeft--;
                    possibleMoves.Clear();

                    for (int i = 0; i < 7; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            cardsAfterMov2[i]++;
                        }
                    }

                    // position2 is the row that lost a card between the first and second
                    // snapshots, found the same way as position1.
                    for (int i = 0; i < 7; i++)
                    {
                        if (cardsAfterMov2[i] < cardsAfterMov1[i])
                        {
                            position2 = i;
                        }
                    }

                    // The random row-3 card is removed from the pool so the second swap cannot
                    // pick it again, and is then dragged to position1.
                    int num = Random.Range(0, possibleSwaps.Count);
                    possibleMoves.Add(possibleSwaps[num]);
                    possibleSwaps.Remove(possibleSwaps[num]);
                    int[] swpos = { position1 };
                    actions.Add(new CommDragConsequence(possibleMoves, swpos));
                }
                else if (movementsLeft == 0 && swapsLeft == 1 && !onlyOneSwap && possibleSwaps.Count > 0)
                {
                    swapsLeft--;
                    possibleMoves.Clear();
                    int num = Random.Range(0, possibleSwaps.Count);
                    possibleMoves.Add(possibleSwaps[num]);
                    possibleSwaps.Remove(possibleSwaps[num]);
                    // The second swap sends another random row-3 candidate to position2.
                    int[] swpos = { position2 };
                    actions.Add(new CommDragConsequence(possibleMoves, swpos));
                }
                else
                {
                    // Reached once moves and swaps are spent or no swap candidates are left.
                    FactionManager.instance.pendingFactionCards.Remove(this);
                    GameManager.instance.timeCounter = -1;
                }
            }
            else
            {
                actions[0].CustomUpdate();
            }
        }
    }
}
