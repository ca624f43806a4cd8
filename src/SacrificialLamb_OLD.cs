/*
 * Drives a kill selection over cards in rows 1 to 5 that are unlocked and valued below 9, using
 * flags instead of a stage counter. The first call builds the candidates, publishes a copy on
 * GameManager.possiblePicks and queues the selection. With no candidates, it marks the kill step
 * done. Later calls tick the head action and step through the kill flag, then the revive flag,
 * then a countdown of idle calls. At the end it leaves the pending faction cards and sets the
 * game's timeCounter to -1.
 */
using System.Collections.Generic;
using UnityEngine;

// Kill a face-up card under nine.

public class SacrificialLamb_OLD : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;

    [HideInInspector]
    public bool alreadyKilledCard;
    [HideInInspector]
    public bool alreadyRevivedCard;

    private bool canKillCard;

    /// <summary>
    /// Number of idle calls waited after both flags are set. Removal happens only on the call that
    /// brings it to exactly 0.
    /// </summary>
    [HideInInspector]
    public int endCounter = 20;

    public SacrificialLamb_OLD() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            possibleKills = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard comCard = card.GetComponent<CommunityCard>();
                    if (!comCard.properties.isLocked && comCard.properties.value < 9)
                    {
                        possibleKills.Add(comCard);
                    }
                }
            }
            if (possibleKills.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleKills, "KILL"));
                // A new List is published, so later edits to possibleKills do not change
                // GameManager.possiblePicks.
                GameManager.instance.possiblePicks = new List<CommunityCard>(possibleKills);
                canKillCard = true;
            }
            else
            {
                alreadyKilledCard = true;
            }
        }
        else
        {
            if (actions.Count > 0)
            {

                actions[0].CustomUpdate();
            }
            if (!alreadyKilledCard)
            {
                // A pick counts only while a CommSelectAction is at the head. That action is
                // removed directly and the kill flag is set.
                if (CardManager.instance.selectedCard != null && actions[0].GetType() == typeof(CommSelectAction))
                {
                    actions.Remove(actions[0]);
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    alreadyKilledCard = true;
                    CardManager.instance.selectedCard = null;
                }
            }
            else if (!alreadyRevivedCard)
            {
                // This step takes a single call and then moves on to the end countdown.
                alreadyRevivedCard = true;
            }
            else
            {
                if (actions.Count == 0)
                {
                    endCounter--;
                    if (endCounter == 0)
                    {
                        // Leaving the pending list and setting timeCounter to -1 both happen once,
                        // when the countdown reaches 0.
                        FactionManager.instance.pendingFactionCards.Remove(this);
                        GameManager.instance.timeCounter = -1;
                    }
                }
            }
        }
    }
}
