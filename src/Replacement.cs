/*
 * Each CustomUpdate call advances a small script. The first call clears card particles and the
 * current selection. After that, each call either ticks the head of the actions queue or, when the
 * queue is empty, builds one selection round or finishes the card. A round offers every
 * non-ally-protected card in rows 1, 2, 4 and 5, and only when the afterlife pile also holds
 * cards. The selected card is kept as killedCard, a revive picker follows, and once that picker
 * reports a revived card a swap request pairing the two is queued.
 */
using UnityEngine;

// Select a visible card. You can sacrifice this card and bring back any card from the Afterlife Pile.

public class Replacement : FactionCard
{
    private CommunityCard killedCard;

    /// <summary>
    /// Only one round is ever built. It is spent before the candidate checks, so an empty board or
    /// afterlife still uses it up and the next idle call finishes.
    /// </summary>
    private int swapsLeft = 1;

    public Replacement() { }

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
            if (actions[0].GetType() == typeof(CommSelectAction)) // pick a visible card
            {
                if (CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;

                    // The select action is dropped here instead of being ticked to its end, so the
                    // revive picker appended below can reach the head of the queue.
                    actions.Remove(actions[0]);

                    // Keeps the first pick; any later selection leaves killedCard unchanged.
                    if (killedCard == null)
                    {
                        killedCard = (CommunityCard)CardManager.instance.selectedCard;
                    }

                    actions.Add(new CommReviveSelect("SWAP"));
                    CardManager.instance.selectedCard = null;
                }
            }
            else if (actions[0].GetType() == typeof(CommReviveSelect))
            {
                CommReviveSelect action = (CommReviveSelect)actions[0];
                if (action.revivedCard != null)
                {
                    action.FinishSelection();
                    // The swap request is appended behind the picker, so it reaches the head only
                    // after the picker has left the queue.
                    actions.Add(new SwapWithAfterlifeRequest(killedCard, action.revivedCard));
                }
            }

            actions[0].CustomUpdate();
        }
        else if (swapsLeft > 0)
        {
            swapsLeft--;
            System.Collections.Generic.List<CommunityCard> possibleKills = new System.Collections.Generic.List<CommunityCard>();
            // Rows 0, 3 and 6 are never offered; only rows 1, 2, 4 and 5 feed the candidate list.
            for (int i = 1; i < 6; i++)
            {
                if (i != 3)
                {
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comCard = card.GetComponent<CommunityCard>();
                        if (!comCard.statusManager.allyProtected)
                        {
                            possibleKills.Add(comCard);
                        }
                    }
                }
            }

            if (possibleKills.Count > 0 && CardManager.instance.afterlifeCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleKills, "SWAP"));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
