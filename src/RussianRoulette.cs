/*
 * A five-stage script counted down by stuffLeft: pick a row, shuffle it, kill the card shuffled to
 * the front, then draw twice into that row. Rows 1 and 2 are offered only when they hold cards. If
 * both are empty, the counter drops to 0 and the next idle call finishes. While actions are
 * queued, the code watches the head action. A SelectRow with a picked row stores it in
 * selectedRow, and a CardShuffleAction at tick 245 has its card list copied into shuffledCards,
 * which the kill stage reads.
 */
using System.Collections.Generic;

// Select one of your rows and shuffle its cards.
// The first card of the shuffled row is killed, then two cards are drawn into that row.
using UnityEngine;

public class RussianRoulette : FactionCard
{
    /// <summary>
    /// Stays null if the shuffle never reaches the watched tick; the kill stage then queues
    /// nothing.
    /// </summary>
    private List<CommunityCard> shuffledCards;

    private int stuffLeft = 5;
    /// <summary>
    /// -1 until a row is picked. The later stages index cardsOnBoard with it, and they are reached
    /// only after the row stage has queued a SelectRow.
    /// </summary>
    private int selectedRow = -1;

    public RussianRoulette() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(SelectRow))
            {
                SelectRow a = (SelectRow)actions[0];

                if (a.pickedRow != -1)
                {
                    selectedRow = a.pickedRow;
                    a.FinishSelection();
                }
            }
            else if (actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction a = (CardShuffleAction)actions[0];
                if (a.inProcess && a.processTicks == 245)
                {
                    // A new List copies the action's list, so later changes inside the shuffle
                    // action do not alter shuffledCards.
                    shuffledCards = new List<CommunityCard>(a.cardList);
                }
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (stuffLeft == 5)
        {
            if (CardManager.instance.cardsOnBoard[1].Count > 0 && CardManager.instance.cardsOnBoard[2].Count > 0)
            {
                int[] rows = new int[2];
                rows[0] = 1;
                rows[1] = 2;
                actions.Add(new SelectRow(rows));
                stuffLeft--;
            }
            else if (CardManager.instance.cardsOnBoard[1].Count > 0)
            {
                int[] rows = new int[1];
                rows[0] = 1;
                actions.Add(new SelectRow(rows));
                stuffLeft--;
            }
            else if (CardManager.instance.cardsOnBoard[2].Count > 0)
            {
                int[] rows = new int[1];
                rows[0] = 2;
                actions.Add(new SelectRow(rows));
                stuffLeft--;
            }
            else
            {
                stuffLeft = 0;
            }
        }
        else if (stuffLeft == 4)
        {
            List<string> selCards = new List<string>();
            foreach (GameObject tmp in CardManager.instance.cardsOnBoard[selectedRow])
            {
                CommunityCard card = tmp.GetComponent<CommunityCard>();
                // Ally-protected cards are left out of the shuffle request, which lists cards by
                // cardID.
                if (!card.statusManager.allyProtected)
                {
                    selCards.Add(card.cardID);
                }
            }

            actions.Add(new CardShuffleRequest(selCards, selectedRow));
            stuffLeft--;
        }
        else if (stuffLeft == 3)
        {
            // The kill targets whichever card sits at index 0 of the copied shuffle order.
            if (shuffledCards != null && shuffledCards.Count > 0)
            {
                CommunityCard card = shuffledCards[0];
                actions.Add(new CardKillRequest(card.cardID));
            }
            // Decremented whether or not a kill was queued, so the two draws still follow.
            stuffLeft--;
        }
        else if (stuffLeft == 2)
        {
            // Each of the last two stages queues one draw into the chosen row, which gives the two
            // draws.
            actions.Add(new CommDrawRequestAction(selectedRow, "null"));
            stuffLeft--;
        }
        else if (stuffLeft == 1)
        {
            actions.Add(new CommDrawRequestAction(selectedRow, "null"));
            stuffLeft--;
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
