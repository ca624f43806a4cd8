/*
 * Runs a faction card's effect in staged steps, one per update tick, advancing only when the
 * actions queue is empty. The kill stage gathers unprotected cards in row 4, shuffles them when
 * there are several, and queues a kill for the first card of the resulting order. Whether another
 * card of the killed card's color already sits in afterlifeCards selects a win branch (two
 * revive-then-move pairs toward rows 1 or 5) or a lose branch (one revive, then a move toward rows
 * 2 or 4). The shuffle result reaches this class through shuffledCards, copied from the running
 * CardShuffleAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class DisputeResolution : FactionCard
{
    /// <summary>
    /// stuffLeftKill counts down 3, 2, 1; the win and lose counters stay 0 until the kill stage
    /// sets one of them.
    /// </summary>
    int stuffLeftKill = 3, stuffLeftWin = 0, stuffLeftLose = 0;
    /// <summary>
    /// Holds the order in which row 4 candidates are considered; only its first entry is killed.
    /// </summary>
    List<CommunityCard> shuffledCards;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            shuffledCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction cardShuffle_action = (CardShuffleAction)actions[0];
                // The card list is copied at one specific tick of the shuffle action's processing,
                // processTicks 245, so later changes to the action's list do not reach
                // shuffledCards.
                if (cardShuffle_action.inProcess && cardShuffle_action.processTicks == 245)
                {
                    shuffledCards = new List<CommunityCard>(cardShuffle_action.cardList);
                }
            }
            if (actions.Count > 0) actions[0].CustomUpdate();
        }
        else if (stuffLeftKill > 0)
        {
            switch (stuffLeftKill)
            {
                case 3:

                    List<string> shuffleKillIDs = new List<string>();
                    foreach (GameObject go in CardManager.instance.cardsOnBoard[4])
                    {
                        CommunityCard commCard = go.GetComponent<CommunityCard>();
                        // Stores IDs rather than cards because CardShuffleRequest takes IDs; a
                        // single candidate skips the shuffle and goes straight into shuffledCards.
                        if (!commCard.statusManager.allyProtected) shuffleKillIDs.Add(commCard.cardID);
                    }

                    if (shuffleKillIDs.Count > 1)
                    {
                        actions.Add(new CardShuffleRequest(shuffleKillIDs, 4));
                    }
                    else if (shuffleKillIDs.Count == 1)
                    {
                        shuffledCards.Add(CardManager.instance.GetCommunityCardFromID(shuffleKillIDs[0]));
                    }

                    break;
                case 2:

                    // Empty when row 4 had no unprotected cards, in which case no kill happens and
                    // neither branch counter is set, so the card finishes after the remaining
                    // ticks.
                    if (shuffledCards.Count > 0)
                    {
                        var killCard = shuffledCards[0];

                        // The color check reads afterlifeCards before the kill request below has
                        // run.
                        bool sameColorInAlter = false;
                        foreach (GameObject go in CardManager.instance.afterlifeCards)
                        {
                            CommunityCard commCard = go.GetComponent<CommunityCard>();
                            if (commCard.properties.cardColor == killCard.properties.cardColor) sameColorInAlter = true;
                        }

                        if (sameColorInAlter)
                        {
                            if (CardManager.instance.afterlifeCards.Count > 0)
                            {
                                stuffLeftWin = 4;
                            }
                            else
                            {

                                stuffLeftWin = 2;
                            }
                        }
                        else
                        {
                            stuffLeftLose = 2;
                        }

                        actions.Add(new CardKillRequest(killCard.cardID));

                    }

                    break;
                // Case 1 only spends a tick so the counter reaches 0.
                case 1:
                    break;
            }
            stuffLeftKill--;
        }
        else if (stuffLeftWin > 0)
        {
            // Even counts revive a random afterlife card and odd counts move the first plateau
            // card; starting from 4 that gives revive, move, revive, move.
            switch (stuffLeftWin)
            {
                case 2:
                case 4:
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        // Random.Range with integer arguments excludes the upper bound, so the
                        // index always lands inside afterlifeCards.
                        int cardIndex = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                        CommunityCard r_card = CardManager.instance.afterlifeCards[cardIndex].GetComponent<CommunityCard>();
                        actions.Add(new CardReviveRequest(r_card, 7));
                    }

                    break;
                case 1:
                case 3:
                    if (CardManager.instance.plateauCards.Count > 0)
                    {
                        List<CommunityCard> moveCard = new List<CommunityCard>();
                        // Only plateauCards[0] is moved, offered the rows listed in newPositions.
                        moveCard.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                        int[] newPositions = { 1, 5 };
                        actions.Add(new CommDragConsequence(moveCard, newPositions));
                    }


                    break;
            }
            stuffLeftWin--;
        }
        else if (stuffLeftLose > 0)
        {
            // Count 2 revives, and count 1 moves the first plateau card toward rows 2 or 4.
            switch (stuffLeftLose)
            {
                case 2:
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        int cardIndex = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                        CommunityCard r_card = CardManager.instance.afterlifeCards[cardIndex].GetComponent<CommunityCard>();
                        actions.Add(new CardReviveRequest(r_card, 7));
                    }

                    break;
                case 1:
                    if (CardManager.instance.plateauCards.Count > 0)
                    {
                        List<CommunityCard> moveCard = new List<CommunityCard>();
                        moveCard.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                        int[] newPositions = { 2, 4 };
                        actions.Add(new CommDragConsequence(moveCard, newPositions));
                    }


                    break;
            }
            stuffLeftLose--;
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
