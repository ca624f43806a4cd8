/*
 * Lets the player kill one of the highest-valued unprotected cards on board positions 1 to 5, and
 * adds a follow-up draw when the chosen card sat at position 1 or 2. Setup scans the board twice:
 * first for the maximum value among unprotected cards, then for every card equal to it, so all
 * tied cards become choices. Steps are queued one at a time when the action queue is empty: the
 * kill selection, then the draw if flagged, then finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadOfTheSnake : FactionCard
{
    bool killedOwnCard;
    List<CommunityCard> possibleKills;
    bool alreadyKilled;

    /// <summary>
    /// Starts at -50, so any unprotected card worth more replaces it; if no unprotected card
    /// exists, possibleKills ends up empty.
    /// </summary>
    int maxValue = -50;

    public HeadOfTheSnake() { }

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

            possibleKills = new List<CommunityCard>();

            for (int val = 1; val < 6; val++)
            {
                foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                {
                    CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                    if (!ccard.statusManager.allyProtected && ccard.properties.value == maxValue)
                    {
                        possibleKills.Add(ccard);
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

                // The position is read when the card is selected, before the queued kill request
                // has run.
                int pos = CardManager.instance.GetCardPosition(CardManager.instance.selectedCard.gameObject);
                if (pos == 1 || pos == 2)
                {
                    killedOwnCard = true;
                }

                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }

            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            if (!alreadyKilled)
            {
                alreadyKilled = true;
                actions.Add(new CommSelectAction(possibleKills, "KILL", false));
            }
            else if (killedOwnCard) 
            {
                killedOwnCard = false;
                // killedOwnCard is cleared first so this draw is queued once; the next idle pass
                // finishes.
                actions.Add(new CommDrawRequestAction(0, "null"));
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
