/*
 * In a single step, offers every unprotected, unfrozen brown card in rows 1 to 5 for one drag into
 * position 0, then finishes. If no such card exists, it finishes without queuing anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ascension : FactionCard
{
    bool alreadyMoved;
public Ascension()
    {
    }

    override
    public void CustomUpdate()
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
        else if(!alreadyMoved)
        {
            // Set before queuing, so the next call with no pending action finishes the card
            // instead of offering the drag again.
            alreadyMoved = true;
            List<CommunityCard> comList = new List<CommunityCard>();
            for(int i=1; i<6; i++)
            {
                foreach (GameObject g1 in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard c1 = g1.GetComponent<CommunityCard>();
                    if (!c1.statusManager.allyProtected && !c1.statusManager.frozen && c1.properties.cardColor == CardColors.brown)
                    {
                        comList.Add(c1);
                    }
                }
            }
            if(comList.Count > 0)
            {
                int[] startingPositions = { 0 };
                actions.Add(new CommDragConsequence(comList, startingPositions));
            }
        }
        else
        {
            FinishAllCardActions();
        }

    }
}
