/*
 * Revives a random afterlife card, places the first plateau card in row 2 or 4, then drags one or
 * two of the cards that were movable when the card started. Setup records each unfrozen,
 * unprotected card in rows 1 to 5 together with its row. Before every drag step, any card no
 * longer in its recorded row is dropped from the candidates. The revived card's value decides how
 * many drag steps run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AscendedMaster : FactionCard
{
    /// <summary>
    /// True when the revived card's value is even, such as 4. An odd value such as 5 leaves it
    /// false.
    /// </summary>
    bool movesTwoCards;
    List<CardAndPosition> positions;
    List<CommunityCard> movableCards;
    int actionsLeft = 4;
    public AscendedMaster()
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
            positions = new List<CardAndPosition>();
            movableCards = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject g1 in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard c1 = g1.GetComponent<CommunityCard>();
                    if (!c1.statusManager.frozen && !c1.statusManager.allyProtected)
                    {
                        movableCards.Add(c1);
                        CardAndPosition cardPos = new CardAndPosition(c1, i);
                        positions.Add(cardPos);
                    }
                }
            }

        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if (actionsLeft >= 4)
        {
            actionsLeft--;
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so the index is always
                // valid for afterlifeCards.
                int index = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard communityCard = CardManager.instance.afterlifeCards[index].GetComponent<CommunityCard>();
                if(communityCard.properties.value %2 == 0)
                {
                    movesTwoCards = true;
                }
                actions.Add(new CardReviveRequest(communityCard, 7));
            }
        }
        else if (actionsLeft == 3)
        {
            Debug.Log("Entro acá siendo 3");
            actionsLeft--;
            List<CommunityCard> comList = new List<CommunityCard>();
            comList.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
            int[] startingPositions = { 2, 4 };
            actions.Add(new CommDragConsequence(comList, startingPositions));
        }
        else if (actionsLeft > 0)
        {
            actionsLeft--;
            if(!movesTwoCards)
            {
                // This second decrement handles the single-drag case: from 2 the counter reaches 0
                // after one step. With movesTwoCards it goes from 2 to 1 to 0 over two steps.
                actionsLeft--;
            }
            List<CommunityCard> toRemove = new List<CommunityCard>();
            foreach(CardAndPosition cp in positions)
            {
                // A card moved by the first drag, or by anything else since setup, no longer
                // matches its recorded row and cannot be dragged again.
                if(CardManager.instance.FindCurrentPosition(cp.card) != cp.position)
                {
                    toRemove.Add(cp.card);
                }
            }
            foreach(CommunityCard c1 in toRemove)
            {
                if (movableCards.Contains(c1))
                {
                    movableCards.Remove(c1);
                }
            }
            if (movableCards.Count > 0 )
            {
                if (movesTwoCards)
                {
                    actions.Add(new CommDragConsequence(movableCards, 1, false, true));
                }
                else
                {
                    actions.Add(new CommDragConsequence(movableCards, 2, false, true));
                }
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
