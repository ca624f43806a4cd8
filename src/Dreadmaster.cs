/*
 * Faction card that draws up to six deck cards into row 3, then pushes the drawn cards of certain
 * colors back out. Before drawing, it records the first drawsLeft entries of deckCards as
 * drawnCards, and afterwards only those still in row 3 are considered. Black and green cards are
 * dragged toward rows 0 or 6 first; orange, gray and purple cards go toward rows 1 or 5 once no
 * black or green card remains there.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class Dreadmaster : FactionCard
{
    List<CommunityCard> drawnCards;
    int drawsLeft = 6;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            drawnCards = new List<CommunityCard>();
            // Clamps the draw count, so a deck of 4 cards gives 4 draws and 4 recorded cards.
            if (drawsLeft > CardManager.instance.deckCards.Count) drawsLeft = CardManager.instance.deckCards.Count;
            for (int i = 0; i < drawsLeft; i++)
            {
                drawnCards.Add(CardManager.instance.deckCards[i].GetComponent<CommunityCard>());
            }
        }
        else if (actions.Count > 0) actions[0].CustomUpdate();
        else if (drawsLeft > 0)
        {
            drawsLeft--;
            // Each draw waits until the previous action has left the queue.
            actions.Add(new CommDrawRequestAction(3, "null"));
        }
        else
        {
            List<CommunityCard> positiveAftMove = new List<CommunityCard>();
            List<CommunityCard> negativeAftMove = new List<CommunityCard>();
            // This stage repeats after each drag, so it ends only when no drawn card of the listed
            // colors is still in row 3; other colors are left in place.
            foreach (CommunityCard card in drawnCards)
            {
                if (CardManager.instance.FindCurrentPosition(card) == 3)
                {
                    switch (card.properties.cardColor)
                    {
                        case CardColors.black:
                        case CardColors.green:
                            negativeAftMove.Add(card);
                            break;

                        case CardColors.orange:
                        case CardColors.gray:
                        case CardColors.purple:
                            positiveAftMove.Add(card);
                            break;
                    }
                }
            }

            if (negativeAftMove.Count > 0)
            {
                int[] aditionalPos = { 0, 6 };
                actions.Add(new CommDragConsequence(negativeAftMove, aditionalPos));
            }
            else if (positiveAftMove.Count > 0)
            {
                int[] aditionalPos = { 1, 5 };
                actions.Add(new CommDragConsequence(positiveAftMove, aditionalPos));
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
