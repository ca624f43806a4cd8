/*
 * Runs four steps in order, and each is queued only when the previous action is done. It draws the
 * top deck card, then revives a random afterlife card at position 7. Next it lets the player drag
 * one of those two cards to position 2 or 4, and finally it puts whichever of them is still at
 * position 7 back on top of the deck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MindControl : FactionCard
{
    /// <summary>
    /// Holds the drawn card at index 0 and the revived card at index 1, and the last step depends
    /// on that order.
    /// </summary>
    List<CommunityCard> possibleMoves;
    int stuffLeft = 4;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {   
            possibleMoves = new List<CommunityCard>();
            inProcess = true;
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

                if (stuffLeft == 4)
                {
                    stuffLeft--;

                    possibleMoves.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
                    actions.Add(new CommDrawRequestAction(true, true, "null"));
                }
                else if (stuffLeft == 3)
                {
                    stuffLeft--;
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to Count - 1.
                    int num = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    
                    CommunityCard card = CardManager.instance.afterlifeCards[num].GetComponent<CommunityCard>();
                    actions.Add(new CardReviveRequest(card, 7));
                    possibleMoves.Add(card);
                }
                else if (stuffLeft == 2)
                {
                    stuffLeft--;
                    int[] possiblePositions = new int[] { 2, 4 };
                    actions.Add(new CommDragConsequence(possibleMoves, possiblePositions, false));
                }
                else if (stuffLeft == 1)
                {
                    stuffLeft--;

                    CommunityCard curCard;

                    // Only the drawn card's position is checked; if that card is not at 7, the
                    // revived card is returned to the deck without any check.
                    if (CardManager.instance.FindCurrentPosition(possibleMoves[0]) == 7)
                    {
                        curCard = possibleMoves[0];
                    }
                    else
                    {
                        curCard = possibleMoves[1];
                    }

                    actions.Add(new CommPlaceOnTopDeckRequest(curCard.cardID));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
