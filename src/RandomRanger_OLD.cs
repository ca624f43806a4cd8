/*
 * Gathers unlocked cards in rows 4 and 5, records the color and value of the top deck card, and
 * queues a draw on the first tick. Later ticks advance the front action. A draw action still in
 * front after its update is removed by force once 75 such ticks have passed. When no action is
 * left, the card removes itself from the pending faction cards and sets timeCounter to -1.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomRanger_OLD : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;
    private CommunityCard drawnCard;
    private int drawnValue;
    private CardColors drawnColor;

    private int timer;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;

            possibleKills = new List<CommunityCard>();
            foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard cc = card.GetComponent<CommunityCard>();
                if (!cc.properties.isLocked)
                {
                    possibleKills.Add(cc);
                }
            }
            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard cc = card.GetComponent<CommunityCard>();
                if (!cc.properties.isLocked)
                {
                    possibleKills.Add(cc);
                }
            }

            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            drawnValue = drawnCard.properties.value;
            drawnColor = drawnCard.properties.cardColor;
            actions.Add(new CommDrawRequestAction(3, "null"));
            timer = 75;
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();

                // The timer drops only on ticks where the draw action is still first after
                // running, and the action is removed when the timer reaches exactly 0; other
                // action types never touch the timer.
                if(actions.Count > 0 && actions[0].GetType() == typeof(CommDrawRequestAction))
                {
                    timer -= 1;
                    if(timer == 0)
                    {
                        actions.Remove(actions[0]);
                    }
                }
            }
            else
            {
                FactionManager.instance.pendingFactionCards.Remove(this);
                GameManager.instance.timeCounter = -1;
                return;
            }
        }

    }
}
