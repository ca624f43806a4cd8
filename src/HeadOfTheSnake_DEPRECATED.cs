/*
 * Scans board positions 1 to 5 for the highest value among unprotected cards and collects every
 * card equal to it, flagging when any of them sits at position 1 or 2. No selection is offered.
 * Each pass with an empty action queue drops one entry from cardsToKill, then a single draw is
 * queued if flagged. At the end it removes itself from the pending faction cards and sets the game
 * time counter to -1 instead of calling FinishAllCardActions.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadOfTheSnake_DEPRECATED : FactionCard
{
    bool killedOwnCard;
    List<CommunityCard> cardsToKill;

    int maxValue = -50;

    public HeadOfTheSnake_DEPRECATED() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            for (int val = 1; val < 6; val++)
            {
                foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                {
                    CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                    if (!ccard.statusManager.allyProtected && ccard.properties.value > maxValue)
                    {
                        maxValue = ccard.properties.value;
                    }
                }
            }

            cardsToKill = new List<CommunityCard>();

            for (int val = 1; val < 6; val++)
            {
                foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                {
                    CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                    if (!ccard.statusManager.allyProtected && ccard.properties.value == maxValue)
                    {
                        cardsToKill.Add(ccard);
                        // The flag is set per matching card, so one match at position 1 or 2 is
                        // enough even when other tied cards lie elsewhere.
                        if (val == 1 || val == 2)
                        {
                            killedOwnCard = true;
                        }
                    }
                }
            }

        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            if (cardsToKill.Count > 0)
            {
                // One entry goes per update, so three tied cards take three passes before the draw
                // step is reached.
                cardsToKill.Remove(cardsToKill[0]);
            }
            else if (killedOwnCard) 
            {
                killedOwnCard = false;
                actions.Add(new CommDrawRequestAction(0, "null"));
            }
            else
            {
                FactionManager.instance.pendingFactionCards.Remove(this);
                GameManager.instance.timeCounter = -1;
            }
        }
    }
}
