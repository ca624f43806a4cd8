/*
 * Moves up to two unprotected, unfrozen cards from row 5 into row 4, then up to two from row 2
 * into row 1, queuing one drag per call. The human path rebuilds the candidate list before each
 * drag, so a card already moved out of its row is not offered again. The AI path queues all four
 * moves at once and removes itself from the pending faction cards when they are done. ReturnValue
 * scores the card for the AI's choice between faction cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvanceYourCause : FactionCard
{
    int oppMovesLeft = 2;
    int myMovesLeft = 2;
    public AdvanceYourCause()
    {
       
    }

    override
      public void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        } else if(oppMovesLeft > 0)
        {
            List<CommunityCard> possibles = new List<CommunityCard>();
            foreach (GameObject g1 in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard c1 = g1.GetComponent<CommunityCard>();
                if (!c1.statusManager.allyProtected && !c1.statusManager.frozen)
                {
                    possibles.Add(c1);
                }
            }
            // Once a drag is skipped, the remaining move of this phase queues nothing but still
            // counts down.
            if (possibles.Count > 0 && !skippedAction)
            {
                int[] starPos = {4};
                actions.Add(new CommDragConsequence(possibles, starPos, true));
            }

            oppMovesLeft--;
        } else if(myMovesLeft > 0)
        {
            if(myMovesLeft == 2)
            {
                // Clears a skip left over from the row 5 phase so that it does not cancel the row
                // 2 moves.
                skippedAction = false;
            }
            List<CommunityCard> possibles = new List<CommunityCard>();
            foreach (GameObject g1 in CardManager.instance.cardsOnBoard[2])
            {
                CommunityCard c1 = g1.GetComponent<CommunityCard>();
                if (!c1.statusManager.allyProtected && !c1.statusManager.frozen)
                {
                    possibles.Add(c1);
                }
            }
            if (possibles.Count > 0 && !skippedAction)
            {
                int[] starPos = { 1 };
                actions.Add(new CommDragConsequence(possibles, starPos, true));
            }
            myMovesLeft--;
        } else
        {
            FinishAllCardActions();
        }

    }

    override
    public void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            for (int i = 0; i < 2; i++)
            {
                CommunityCard c1 = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
                if (c1 != null)
                {
                    actions.Add(new AINewCommMove(c1, -1, 1));
                    // Adding each pick to excepList keeps the second search in the same range from
                    // returning the same card. The list is replaced afterwards so that later
                    // searches start empty.
                    CardManager.instance.excepList.Add(c1);
                }
            }
            for (int i = 0; i < 2; i++)
            {
                CommunityCard c1 = CardManager.instance.GetMostValueCardInRangeMove(4, 4);
                if (c1 != null)
                {
                    actions.Add(new AINewCommMove(c1, -1, 1));
                    CardManager.instance.excepList.Add(c1);
                }
            }
            CardManager.instance.excepList = new List<CommunityCard>();
        }
        // This is not an else branch, so the first call both queues the moves and starts running
        // the first one.
        if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    override
    public void ReturnValue()
    {
        int auxValue = 0;
        for (int i = 0; i < 2; i++)
        {
            CommunityCard c1 = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
            if (c1 != null)
            {
                // Integer division: a card of value 7 adds 1, and a card of value 3 adds 0.
                auxValue += c1.properties.value / 4;
            }
        }
        for (int i = 0; i < 2; i++)
        {
            CommunityCard c1 = CardManager.instance.GetMostValueCardInRangeMove(4, 4);
            if (c1 != null)
            {
                auxValue += c1.properties.value / 4;
            }
        }
        // The comparison is strict, so on a tie the card recorded earlier stays the AI's best.
        if (auxValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = auxValue;
        }
    }
}
