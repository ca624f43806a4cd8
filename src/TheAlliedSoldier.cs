/*
 * Offers the opponent-side cards that can still move, the unprotected and unfrozen ones in board
 * rows 4 and 5, to a single drag consequence. The card finishes once that action has run, or at
 * once when no card qualified.
 */
using System.Collections.Generic;

using UnityEngine;

public class TheAlliedSoldier : FactionCard
{
    int actionsLeft = 1;

    public TheAlliedSoldier() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0) { actions[0].CustomUpdate(); }
        else
        {
            if (actionsLeft > 0)
            {
                actionsLeft--;

                List<CommunityCard> oppCardsInRows = new List<CommunityCard>();
                for (int i = 4; i < 6; i++)
                {
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comm = card.GetComponent<CommunityCard>();
                        if (!comm.statusManager.allyProtected && !comm.statusManager.frozen)
                        {
                            oppCardsInRows.Add(card.GetComponent<CommunityCard>());
                        }
                    }
                }

                if (oppCardsInRows.Count > 0)
                {
                    // A new int array of length 1 holds 0, so row 0 is the only target.
                    int[] newRows = new int[1];
                    actions.Add(new CommDragConsequence(oppCardsInRows, newRows, false));
                }
            }
            else { FinishAllCardActions(); }
        }
    }


}
