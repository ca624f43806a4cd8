/*
 * A two-stage script. First it offers a kill selection over every non-ally-protected card in rows
 * 1 to 5 whose value is below 9. Then it revives one afterlife card chosen at random. Picks are
 * read from CardManager.selectedCard while a CommSelectAction heads the queue, and each pick ends
 * that selection and queues a kill by cardID. Each stage uses up its count whether or not it
 * queued anything, so an empty board or afterlife simply skips that step.
 */
using System.Collections.Generic;
using UnityEngine;

// Kill a face-up card under nine, then bring back a random card from the Afterlife Pile.

public class SacrificialLamb : FactionCard
{
    /// <summary>
    /// 2 is the kill stage, 1 the revive stage and 0 the finish.
    /// </summary>
    private int actionsLeft = 2;

    public SacrificialLamb() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                CommSelectAction act = (CommSelectAction)actions[0];
                act.FinishSelection();
                // The kill request is appended behind the select action, so it runs once the
                // selection has left the queue.
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft >= 2)
            {
                actionsLeft--;
                List<CommunityCard> possibleKills = new List<CommunityCard>();
                for (int i = 1; i < 6; i++)
                {
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comCard = card.GetComponent<CommunityCard>();
                        // Strictly below 9, so a card worth exactly 9 is not offered.
                        if (!comCard.statusManager.allyProtected && comCard.properties.value < 9)
                        {
                            possibleKills.Add(comCard);
                        }
                    }
                }
                if (possibleKills.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleKills, "KILL"));
                }
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;
                if (CardManager.instance.afterlifeCards.Count > 0)
                {
                    // Random.Range with int arguments excludes its upper bound, so pick is always
                    // a valid index from 0 to Count − 1.
                    int pick = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    CommunityCard revivedCard = CardManager.instance.afterlifeCards[pick].GetComponent<CommunityCard>();

                    actions.Add(new CardReviveRequest(revivedCard, 2));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
