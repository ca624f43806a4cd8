/*
 * Kills one card for each entry of colorsToKill, in list order. On the player path, the
 * unprotected cards in rows 1 to 5 are gathered once. Each colour then gets a CommSelectAction
 * over the remaining candidates of that colour, and the pick becomes a CardKillRequest. For each
 * colour, the AI path tries three lookups in order and queues a kill for the first hit.
 * ReturnValue scores the same lookups: it adds the value for a first-lookup hit, adds nothing for
 * a second-lookup hit and subtracts the value for a third-lookup hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillCard : FactionCard
{
    /// <summary>
    /// One kill step per entry; a repeated colour gives another step of that colour.
    /// </summary>
    [Header("Killcard stuff")]
    public List<CardColors> colorsToKill;

    /// <summary>
    /// Index of the next colorsToKill entry to offer.
    /// </summary>
    int nextKill = 0;

    List<CommunityCard> possibleKills;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            possibleKills = new List<CommunityCard>();
            // Scans rows 1 through 5; row 0 is never scanned.
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard commCard = card.GetComponent<CommunityCard>();
                    if (!commCard.statusManager.allyProtected)
                    {
                        possibleKills.Add(commCard);
                    }
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        ((CommSelectAction)actions[0]).FinishSelection();
                        actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

                        // Removing the picked card keeps it from being offered again when a later
                        // entry has the same colour.
                        possibleKills.Remove((CommunityCard)CardManager.instance.selectedCard);
                        CardManager.instance.selectedCard = null;
                    }
                }

                actions[0].CustomUpdate();
            }

            else
            {

                // Selection state is cleared before every new step, so a leftover pick can't
                // finish the next select action.
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.selectedCard = null;

                // With no candidates of that colour nothing is queued, but nextKill still
                // advances, so that colour is skipped.
                if (nextKill < colorsToKill.Count)
                {
                    List<CommunityCard> colorcards = new List<CommunityCard>();

                    foreach (CommunityCard card in possibleKills)
                    {
                        if (card.properties.cardColor == colorsToKill[nextKill])
                        {
                            colorcards.Add(card);
                        }
                    }

                    if (colorcards.Count > 0)
                    {
                        actions.Add(new CommSelectAction(colorcards, "KILL", false));
                    }

                    nextKill++;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }

    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            // For each colour the lookups are tried in order, and continue stops at the first hit,
            // so at most one request is queued per colour.
            for (int i = 0; i < colorsToKill.Count; i++)
            {
                CommunityCard mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(1, 2, colorsToKill[i]);

                if (mostValueCard != null)
                {
                    actions.Add(new CardKillRequest(mostValueCard.cardID));

                    continue;
                }

                mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(3, 3, colorsToKill[i]);

                if (mostValueCard != null)
                {
                    actions.Add(new CardKillRequest(mostValueCard.cardID));

                    continue;
                }

                // The last lookup takes the lowest-valued card of the colour, not the highest.
                mostValueCard = CardManager.instance.GetLessValueCardFromColorInRangeKill(4, 5, colorsToKill[i]);

                if (mostValueCard != null)
                {
                    actions.Add(new CardKillRequest(mostValueCard.cardID));
                }
            }
        }

        if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    public override void ReturnValue()
    {
        int factionValue = 0;

        // Example: colours red and blue. Red found by the first lookup with value 5 gives +5. Blue
        // found only by the third lookup with value 2 gives -2. The total is 3.
        for (int i = 0; i < colorsToKill.Count; i++)
        {
            CommunityCard mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(1, 2, colorsToKill[i]);

            if (mostValueCard != null)
            {
                factionValue += mostValueCard.properties.value;

                continue;
            }

            mostValueCard = CardManager.instance.GetMostValueCardFromColorInRangeKill(3, 3, colorsToKill[i]);

            if (mostValueCard != null)
            {
                continue;
            }

            mostValueCard = CardManager.instance.GetLessValueCardFromColorInRangeKill(4, 5, colorsToKill[i]);

            if (mostValueCard != null)
            {
                factionValue -= mostValueCard.properties.value;
            }
        }

        if (factionValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;

            // A qualifying score of 0 is stored as -7. That happens only when the current best is
            // negative, since 0 must beat it.
            if(factionValue != 0)
            {
                AIPlayerNew.instance.bestFactionValue = factionValue;
            }
            else
            {
                AIPlayerNew.instance.bestFactionValue = -7;
            }
        }
    }
}
