/*
 * Lets the player pick up to two unprotected cards in rows 4 and 5, then one unprotected card in
 * rows 1 or 2, and adds the two picked values to that last card. CustomUpdate advances one step
 * per call. The first call resets selection state. After that, while a queued action is pending,
 * it records any finished selection and runs that action; otherwise it lowers stuffLeft from 6 to
 * queue the next step. Selections fill oppCard1, oppCard2 and selfCard purely in the order they
 * complete.
 */
using System.Collections.Generic;
using UnityEngine;

public class Absorption : FactionCard
{
    int value1;
    int value2;
    CommunityCard oppCard1;
    CommunityCard oppCard2;
    CommunityCard selfCard;
    /// <summary>
    /// Step counter: 6 and 5 queue the two absorb picks, 4 the target pick, 3 and 2 are idle calls,
    /// 1 queues the value add and 0 finishes.
    /// </summary>
    int stuffLeft = 6;
    /// <summary>
    /// Set when an absorb pass finds no candidates, so the next completed selection goes straight
    /// to selfCard instead of filling an empty oppCard slot.
    /// </summary>
    bool skipSecondSelection = false;

    public Absorption()
    {
    }

    override
    public void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            // Reset so that a missing second pick adds nothing to the total.
            value2 = 0;
            inProcess = true;
         
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                CommunityCard comm = ((CommunityCard)CardManager.instance.selectedCard);
                // Example: picks of value 3 and 5 fill oppCard1 and oppCard2, the third pick
                // becomes selfCard, and it later receives 3 + 5 = 8.
                if (oppCard1 == null && !skipSecondSelection)
                {
                    oppCard1 = comm;
                    value1 = comm.properties.value;
                    Debug.Log("Added card 1: " + value1);
                }
                else if (oppCard2 == null && !skipSecondSelection)
                {
                    oppCard2 = comm;
                    value2 = comm.properties.value;
                    Debug.Log("Added card 2: " + value2);
                }
                else
                {
                    selfCard = comm;
                }
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        }
        else if (stuffLeft > 4)
        {
            stuffLeft--;
            List<CommunityCard> possible = new List<CommunityCard>();
            for (int i = 4; i < 6; i++)
            {
                foreach (GameObject g1 in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard c1 = g1.GetComponent<CommunityCard>();
                    // Cards already absorbed are excluded, so the second pass cannot offer the
                    // first pick again.
                    if (!c1.statusManager.allyProtected && oppCard1 != c1 && oppCard2 != c1)
                    {
                        possible.Add(c1);
                    }
                }
            }
            if (possible.Count > 0)
            {
                actions.Add(new CommSelectAction(possible, "ABSORB"));
            } else
            {
                skipSecondSelection = true;
            }
        } else if (stuffLeft == 4)
        {
            stuffLeft--;
            List<CommunityCard> possible = new List<CommunityCard>();
            for(int i=1; i<3; i++)
            {
                foreach (GameObject g1 in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard c1 = g1.GetComponent<CommunityCard>();
                    if (!c1.statusManager.allyProtected)
                    {
                        possible.Add(c1);
                    }
                }
            }
            actions.Add(new CommSelectAction(possible, "INCREASE VALUE"));
        }
        else if (stuffLeft == 3)
        {

            stuffLeft--;
        }
        else if (stuffLeft == 2)
        {
            stuffLeft--;
        }
        else if (stuffLeft == 1)
        {
            stuffLeft--;
            actions.Add(new CommValueAddRequest(selfCard, this, value1+value2));
        }
        else
        {
            FinishAllCardActions();
        }

    }
}
