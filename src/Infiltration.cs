/*
 * Offers two drag steps over the unfrozen, unprotected cards at board position 2, each able to
 * move a card to position 0 or 6. Both steps build their lists the same way and differ only in the
 * final boolean passed to CommDragConsequence: false on the first and true on the second. One step
 * is queued per idle pass, and a step with no candidates queues nothing.
 */
using System.Collections.Generic;

public class Infiltration : FactionCard
{
    int actionsLeft = 2;
    /// <summary>
    /// Both drags share this array as their allowed target positions.
    /// </summary>
    int[] positionsToDrag = new int[] { 0, 6 };

    public Infiltration() { }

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
            actions[0].CustomUpdate();
        }
        else
        {
            if (actionsLeft == 2)
            {
                actionsLeft--;
                List<CommunityCard> positiveCards = new List<CommunityCard>();

                foreach (var gameObjCard in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                    if (!ccard.statusManager.frozen && !ccard.statusManager.allyProtected)
                    {
                        positiveCards.Add(ccard);
                    }
                }
                if (positiveCards.Count > 0)
                {
                    actions.Add(new CommDragConsequence(positiveCards, positionsToDrag, false));
                }
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;
                // This list is rebuilt after the first drag step has finished, so it reads
                // position 2 as it stands at that point.
                List<CommunityCard> opponentCards = new List<CommunityCard>();

                foreach (var gameObjCard in CardManager.instance.cardsOnBoard[2])
                {
                    CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                    if (!ccard.statusManager.frozen && !ccard.statusManager.allyProtected)
                    {
                        opponentCards.Add(ccard);
                    }
                }
                if (opponentCards.Count > 0)
                {
                    actions.Add(new CommDragConsequence(opponentCards, positionsToDrag, true));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
