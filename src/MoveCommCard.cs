/*
 * Lets the player drag community cards one step at a time for totalMovements rounds, and a card
 * that has changed position is never offered again. After the rounds, it queues commDraws draw
 * requests. Each round records where the offered cards stood, and the next call with an empty
 * queue compares those records with the board to find the card that moved. Draw actions are
 * removed from the queue on a countdown of 75 calls each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveCommCard : FactionCard
{
    [Header("Move Community Cards Card")]
    public int totalMovements = 4;
    public int movementSize = 1;
    public bool ambivalentMovements = true;

    [HideInInspector]
    public List<CommunityCard> possibleCards;
    [HideInInspector]
    public List<CommunityCard> alreadyMovedCards;
    [HideInInspector]
    public int movementsLeft;
    [HideInInspector]
    public int commDraws;

    /// <summary>
    /// addedDrawActions makes sure the draws are queued only once, and drawTimer holds 75 calls for
    /// each queued draw.
    /// </summary>
    bool addedDrawActions;
    int drawTimer;
    List<CardAndPosition> positions;


    public override void CustomUpdate()
    {
        if (!inProcess)
        {   
            inProcess = true;
            movementsLeft = totalMovements;
            possibleCards = new List<CommunityCard>();
            alreadyMovedCards = new List<CommunityCard>();
            positions = new List<CardAndPosition>();
        }
        else
        {
            if (actions.Count == 0)
            {
                // A card whose current position differs from its recorded one counts as moved and
                // is left out of later rounds.
                foreach (CardAndPosition item in positions)
                {
                    if (CardManager.instance.FindCurrentPosition(item.card) != item.position)
                    {
                        alreadyMovedCards.Add(item.card);
                    }
                }
                positions.Clear();

                if (movementsLeft > 0)
                {
                    possibleCards.Clear();

                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard commCard = card.GetComponent<CommunityCard>();

                            // Locked cards and cards that have already moved are skipped, and the
                            // position of every offered card is recorded for the check above.
                            if (!commCard.properties.isLocked)
                                if (!alreadyMovedCards.Contains(commCard))
                                {
                                    possibleCards.Add(commCard);
                                    positions.Add(new CardAndPosition(commCard, i));
                                }
                        }
                    }

                    // The drag is queued even when no card qualifies, and a round is used up
                    // either way.
                    actions.Add(new CommDragConsequence(possibleCards, 1, ambivalentMovements, false, false));
                    movementsLeft--;
                }
                else
                {
                    // Undoes the selection display on the last round's candidates before any draw
                    // is queued.
                    UIManager.instance.selectingCardBackground = false;

                    foreach (CommunityCard card in possibleCards)
                    {
                        card.possibleSelect = false;
                        card.DisplSize = DisplaySize.normal;
                    }

                    CardManager.instance.DisableAllCardParticles();

                    if (!addedDrawActions)
                    {
                        addedDrawActions = true;
                        for (int i = 0; i < commDraws; i++)
                        {
                            actions.Add(new CommDrawRequestAction(3, "null"));
                            drawTimer += 75;
                        }
                    }
                    else
                    {
                        // Reached on the next call with an empty queue after the draws, and it
                        // ends the card.
                        FactionManager.instance.pendingFactionCards.Remove(this);
                    }
                }
            }
            else
            {
                actions[0].CustomUpdate();
                // Example: a commDraws of 2 gives a drawTimer of 150. The timer reaches 75 after
                // 75 calls and 0 after 150, and one draw is removed each time. While the timer is
                // 0, any draw at the front is removed on the same call, but drag actions are never
                // removed here.
                if (drawTimer > 0)
                {
                    drawTimer -= 1;
                }

                //Removing first card action IF IT IS A COMMDRAW
                if (drawTimer % 75 == 0 && actions.Count > 0 && actions[0].GetType() == typeof(CommDrawRequestAction))
                {
                    actions.Remove(actions[0]);
                }
            }
        }
    }
}
