/*
 * Lets the player kill up to two unprotected cards in rows 1 to 5, then revives a random afterlife
 * card. Only if a card was revived does it place the first plateau card in row 0 or 6. Each
 * finished selection appends a kill request for the chosen card, and that request runs after the
 * selection action.
 */
using System.Collections.Generic;
using UnityEngine;

public class Azrael : FactionCard
{
    /// <summary>
    /// 4 and 3 queue the kill picks, 2 the revive and 1 the placement. Without a revive, the card
    /// finishes while the counter is still 1.
    /// </summary>
    int actionsLeft = 4;
    bool revived = false;
    public Azrael()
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
            if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }
            actions[0].CustomUpdate();

        }
        else if (actionsLeft > 2)
        {
            actionsLeft--;
            // The candidate list is rebuilt for each kill pass from the board as it stands at that
            // moment.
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
            if (possibles.Count > 0)
            {
                actions.Add(new CommSelectAction(possibles, "KILL"));
            }
        } else if(actionsLeft == 2)
        {
            actionsLeft--;
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                actions.Add(new CardReviveRequest(CardManager.instance.afterlifeCards[index].GetComponent<CommunityCard>(), 7));
                // Gates the placement step. An empty afterlife leaves this false, so the card
                // skips straight to finishing.
                revived = true;
            }
        }
        else if (actionsLeft == 1 && revived)
        {
            actionsLeft--;
            List<CommunityCard> comList = new List<CommunityCard>();
            comList.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
            int[] startingPositions = { 0,6 };
            actions.Add(new CommDragConsequence(comList, startingPositions));
        } else 
        {
            FinishAllCardActions();
        }
    }
}
