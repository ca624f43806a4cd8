/*
 * Faction card that lets one card be moved, detects which card moved by comparing positions
 * against a snapshot, then offers kills of same-colored cards in its new row. Kills continue until
 * their summed value would exceed 18 or the player skips. The snapshot in positions is taken on
 * the first tick, so the comparison only sees cards that were movable then.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;
using MoreMountains.Feedbacks;

public class DoubleAgent : FactionCard
{
    /// <summary>
    /// pointsKilled accumulates the value of every card chosen for a kill; posToKill is the moved
    /// card's new row.
    /// </summary>
    int movementsLeft = 1, pointsKilled = 0, posToKill = 0;
    /// <summary>
    /// CardColors.none means the moved card has not been identified yet.
    /// </summary>
    CardColors colorToKill = CardColors.none;
    List<CommunityCard> movableCards;
    List<CardAndPosition> positions;
    CommunityCard movedCard;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            movableCards = new List<CommunityCard>();
            positions = new List<CardAndPosition>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard commCard = go.GetComponent<CommunityCard>();
                    if (!commCard.statusManager.frozen && !commCard.statusManager.allyProtected)
                    {
                        movableCards.Add(commCard);
                        CardAndPosition position = new CardAndPosition(commCard, i);
                        positions.Add(position);
                    }
                }
            }
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                // The value is added as soon as the kill is queued, before the kill request runs.
                CommunityCard card = ((CommunityCard)CardManager.instance.selectedCard);
                actions.Add(new CardKillRequest(card.cardID));
                pointsKilled += card.properties.value;
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0) actions[0].CustomUpdate();
        }
        else if (movementsLeft > 0)
        {
            movementsLeft--;
            // Offers all snapshot cards to a single drag.
            actions.Add(new CommDragConsequence(movableCards, 1, true, true, false));
        }
        else if (colorToKill == CardColors.none)
        {
            // Takes the first snapshot card whose current row differs; if the drag left every card
            // in place, the card finishes.
            foreach (CardAndPosition cardPosition in positions)
            {
                int pos = CardManager.instance.FindCurrentPosition(cardPosition.card);
                if (pos != cardPosition.position)
                {
                    movedCard = cardPosition.card;
                    colorToKill = cardPosition.card.properties.cardColor;
                    posToKill = pos;
                    break;
                }
            }
            if (colorToKill == CardColors.none) FinishAllCardActions();
        }
        else
        {
            List<CommunityCard> possibleKills = new List<CommunityCard>();
            foreach (GameObject go in CardManager.instance.cardsOnBoard[posToKill])
            {
                CommunityCard commCard = go.GetComponent<CommunityCard>();
                // Cap example: with pointsKilled 10, a card of value 8 is offered (10 + 8 = 18)
                // and one of value 9 is not.
                if (!commCard.statusManager.allyProtected && commCard.properties.cardColor == colorToKill && commCard != movedCard && commCard.properties.value + pointsKilled <= 18) possibleKills.Add(commCard);
            }
            // This branch runs again after each kill, so selections repeat until skippedAction is
            // set or no candidate fits.
            if (!skippedAction && possibleKills.Count > 0) actions.Add(new CommSelectAction(possibleKills, "KILL", true));
            else FinishAllCardActions();
        }
    }
}
