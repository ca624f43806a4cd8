/*
 * Draws up to three community cards one at a time, then offers a drag to position 0 for the cards
 * on position 2 whose colour matched one of those deck cards. The candidates are chosen on the
 * first call from the colours of the top deck cards before they are drawn. They are checked again
 * after the draws, so only cards still on position 2 are offered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MysticImager : FactionCard
{
    List<CommunityCard> possibleMoves;
    int drawsLeft = 3;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            possibleMoves = new List<CommunityCard>();
            List<CardColors> cardColors = new List<CardColors>();

            // Limits the draws to the deck size, so a deck of 2 cards gives 2 draws and 2 colours
            // to match.
            if (drawsLeft > CardManager.instance.deckCards.Count) drawsLeft = CardManager.instance.deckCards.Count;
            for (int i = 0; i < drawsLeft; i++)
            {
                CardColors color = CardManager.instance.deckCards[i].GetComponent<CommunityCard>().properties.cardColor;
                cardColors.Add(color);
            }

            //Get only board cards that match any of these colors

            foreach (GameObject card in CardManager.instance.cardsOnBoard[2])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();

                // Only position 2 is scanned, and frozen or ally-protected cards are never
                // candidates.
                if (!commCard.statusManager.frozen && !commCard.statusManager.allyProtected)
                {
                    if (cardColors.Contains(commCard.properties.cardColor))
                    {
                        possibleMoves.Add(commCard);
                    }
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();

                if (drawsLeft > 0)
                {
                    drawsLeft--;

                    actions.Add(new CommDrawRequestAction(1, "null"));
                }
                else
                {
                    List<CommunityCard> removeList = new List<CommunityCard>();

                    foreach (CommunityCard card in possibleMoves)
                    {
                        // Candidates that left position 2 during the draws are dropped. They are
                        // collected first because removing inside a foreach over the same list
                        // would throw.
                        if (CardManager.instance.FindCurrentPosition(card) != 2)
                        {
                            removeList.Add(card);
                        }
                    }

                    foreach (CommunityCard removedCard in removeList)
                    {
                        possibleMoves.Remove(removedCard);
                    }

                    if (possibleMoves.Count > 0)
                    {
                        int[] possiblePositions = new int[1] { 0 };
                        actions.Add(new CommDragConsequence(possibleMoves, possiblePositions, false));
                    }
                    else
                    {
                        // With no candidate left, the effect ends without a drag.
                        FinishAllCardActions();
                    }
                }
            }
        }
    }
}
