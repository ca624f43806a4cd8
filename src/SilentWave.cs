/*
 * On its first call, gathers the non-ally-protected cards of rows 4 and 5 and finds their lowest
 * and second-lowest distinct values below 20. Later idle calls take candidates one at a time from
 * the front of the list. Each call queues a kill for the card if its value matches either minimum,
 * and that kill is ticked to completion before the next candidate is examined. Once the list is
 * empty, the card finishes.
 */
using System.Collections.Generic;
using UnityEngine;

// Kill the unprotected cards of rows 4 and 5 that hold the two lowest different values under twenty.

public class SilentWave : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;

    /// <summary>
    /// Both slots start at 20, meaning none found. A slot left at 20 matches no card, because a
    /// kill also needs a value below 20.
    /// </summary>
    private int[] minimumValues = { 20, 20 };

    public SilentWave() { }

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
                CommunityCard comCard = card.GetComponent<CommunityCard>();
                if (!comCard.statusManager.allyProtected)
                {
                    possibleKills.Add(comCard);
                }
            }
            foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard comCard = card.GetComponent<CommunityCard>();
                if (!comCard.statusManager.allyProtected)
                {
                    possibleKills.Add(comCard);
                }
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
                // Second pass skips the lowest value. For values 5, 3, 8, 3 the first pass gives 3
                // and this pass gives 5, so both 3s and the 5 are killed.
                foreach (CommunityCard card in possibleKills)
                {
                    if (card.properties.value < minimumValues[1] && card.properties.value != minimumValues[0])
                    {
                        minimumValues[1] = card.properties.value;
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
            // One candidate per idle call, so the kill requests run one after another rather than
            // together.
            if (possibleKills.Count > 0)
            {
                CommunityCard comCard = possibleKills[0];
                possibleKills.Remove(comCard);
                if (comCard.properties.value < 20 && (comCard.properties.value == minimumValues[0] || comCard.properties.value == minimumValues[1]))
                {
                    actions.Add(new CardKillRequest(comCard.cardID));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
