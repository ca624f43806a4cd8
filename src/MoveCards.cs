/*
 * Applies the movements set in the inspector in order, one drag per movement. For each movement,
 * it offers a drag over the community cards on positions 1 to 5 that have the movement's colour
 * and are neither ally-protected nor frozen. The next movement is prepared only after that drag
 * leaves the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MoveCards : FactionCard
{
    [Header("Move Cards Card")]
    public CardMovement[] cardMovements;

    /// <summary>
    /// A working copy of cardMovements, used up from the front so the inspector array stays
    /// unchanged.
    /// </summary>
    List<CardMovement> cardMovementsRemaining;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            cardMovementsRemaining = new List<CardMovement>();

            foreach (CardMovement movement in cardMovements)
            {
                cardMovementsRemaining.Add(movement);
            }
        }
        else
        {
            if (actions.Count == 0)
            {
                CardManager.instance.DisableAllCardParticles();

                if (cardMovementsRemaining.Count > 0)
                {
                    List<CommunityCard> possibleCards = new List<CommunityCard>();

                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard commCard = card.GetComponent<CommunityCard>();

                            if (!commCard.statusManager.allyProtected)
                            {
                                if (!commCard.statusManager.frozen)
                                {
                                    if (commCard.properties.cardColor == cardMovementsRemaining[0].movementColor)
                                    {
                                        possibleCards.Add(commCard);
                                    }
                                }
                            }
                        }
                    }

                    // An asymmetrical movement limits the drag to the listed positions; otherwise
                    // the size, ambivalent and indivisible settings are passed instead.
                    if (cardMovementsRemaining[0].assymmetrical)
                    {
                        actions.Add(new CommDragConsequence(possibleCards, cardMovementsRemaining[0].possiblePositions, false));
                    }
                    else
                    {
                        actions.Add(new CommDragConsequence(possibleCards, cardMovementsRemaining[0].movementSize, cardMovementsRemaining[0].ambivalent, cardMovementsRemaining[0].indivisible, false));
                    }
                    
                    // The movement is removed right after its drag is queued. Once the last one is
                    // gone, the next call with an empty queue ends the effect.
                    cardMovementsRemaining.Remove(cardMovementsRemaining[0]);
                }
                else
                {
                    FinishAllCardActions();
                }
            }
            else
            {
                actions[0].CustomUpdate();
            }
        }
    }

    /// <summary>
    /// Describes one movement step. ambivalent, indivisible and movementSize are read only when
    /// assymmetrical is false, and possiblePositions is read only when it is true.
    /// </summary>
    [Serializable]
    public struct CardMovement
    {
        public CardColors movementColor;

        [Header("Common or ambivalent")]
        public bool ambivalent;
        public bool indivisible;
        public int movementSize;

        [Header("Assymmetrical")]
        public bool assymmetrical;
        public int[] possiblePositions;
    }
}
