/*
 * Finds the two lowest distinct values below 20 across every card in rows 4 and 5, protected or
 * not, then drops locked cards from the candidate list. After setup it ticks any queued action. On
 * the first call that finds the queue empty, it removes itself from the pending faction cards and
 * sets the game's timeCounter to -1.
 */
using System.Collections.Generic;
using UnityEngine;

// Collects the cards of rows 4 and 5 and finds the two lowest different values under twenty.

public class SilentWave_OLD : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;

    /// <summary>
    /// The minima are computed before locked cards are removed, so a locked card can set them. With
    /// a locked 2 and unlocked 4 and 6, the minima are 2 and 4.
    /// </summary>
    private int[] minimumValues = { 20, 20 };

    public SilentWave_OLD() { }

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
                possibleKills.Add(card.GetComponent<CommunityCard>());
            }
            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                possibleKills.Add(card.GetComponent<CommunityCard>());
            }

            if (possibleKills.Count > 0)
            {
                //finding out the minimumValues
                foreach (CommunityCard card in possibleKills)
                {
                    if (card.properties.value < minimumValues[0])
                    {
                        minimumValues[0] = card.properties.value;
                    }
                }
                foreach (CommunityCard card in possibleKills)
                {
                    if (card.properties.value < minimumValues[1] && card.properties.value != minimumValues[0])
                    {
                        minimumValues[1] = card.properties.value;
                    }
                }

                //removing locked cards
                foreach (CommunityCard card in new List<CommunityCard>(possibleKills))
                {
                    if (card.properties.isLocked)
                    {
                        possibleKills.Remove(card);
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
            FactionManager.instance.pendingFactionCards.Remove(this);
            GameManager.instance.timeCounter = -1;
        }
    }
}
