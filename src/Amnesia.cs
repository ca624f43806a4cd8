/*
 * Sets one unprotected board card's value to 0 and then one to 10, each chosen through a selection
 * queued on a separate call. When a selection completes, a value change request for the chosen
 * card is appended behind the selection. selectedCards records the order of completed picks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Amnesia : FactionCard
{
    List<CommunityCard> selectedCards;
    /// <summary>
    /// 2 queues the value 0 pick, 1 the value 10 pick and 0 finishes. A step with no candidates
    /// queues nothing.
    /// </summary>
    int stuffLeft = 2;
    public Amnesia()
    {
    }

    override
    public void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            selectedCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                CommunityCard c1 = ((CommunityCard)CardManager.instance.selectedCard);
                // If the first pick was skipped, selectedCards is still empty when the second pick
                // completes, so the skippedAction check sends that card to 10 rather than 0.
                if(selectedCards.Count == 0 && !skippedAction)
                {
                    actions.Add(new CommValueChangeRequest(c1, this, 0));
                } else
                {
                    actions.Add(new CommValueChangeRequest(c1, this, 10));
                }
                selectedCards.Add(c1);
                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        } else
        {
            CardManager.instance.DisableAllCardParticles();
            if (stuffLeft == 2)
            {
                stuffLeft--;
               List<CommunityCard> possibles = GetPossibleCards();
                if (possibles.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibles, "VALUE = 0", true));
                }
            } else if (stuffLeft == 1)
            {
                stuffLeft--;
                List<CommunityCard> possibles = GetPossibleCards();
                if (possibles.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibles, "VALUE = 10", true));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }

    }

    /// <summary>
    /// Collects unprotected cards in rows 1 to 5. Cards already chosen are not excluded, so the
    /// same card can be set to 0 and then to 10.
    /// </summary>
    List<CommunityCard> GetPossibleCards()
    {
        List<CommunityCard> possibles = new List<CommunityCard>();
        for (int i = 1; i < 6; i++)
        {
            foreach (GameObject g1 in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard c1 = g1.GetComponent<CommunityCard>();
                if (!c1.statusManager.allyProtected)
                {
                    possibles.Add(c1);
                }
            }
        }
        return possibles;
    }

}
