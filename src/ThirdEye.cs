/*
 * Runs a faction effect in two modes that share the inProcess flag and the actions queue. For the
 * player, stuffLeft sequences three steps: an optional revive pick, one draw request, and a drag
 * of row-3 cards to position 1. For the AI, the first call queues a revive of the most valuable
 * afterlife card, a draw and a move, then works through them. ReturnValue scores the card so the
 * AI can compare it with other faction cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ThirdEye : FactionCard
{
    /// <summary>
    /// Counts 3 for the revive pick, 2 for the draw, 1 for the drag and 0 for finishing.
    /// </summary>
    int stuffLeft = 3;
    public ThirdEye()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if(actions.Count > 0)
        {
			// Once the player has picked a card in the revive selection, the selection is closed.
			// A CardReviveRequest with 1 is then appended behind it, so it runs after the select
			// action leaves the head of the queue.
			if(actions[0].GetType() == typeof(CommReviveSelect))
			{
				CommReviveSelect ss = (CommReviveSelect) actions[0];
				if(ss.revivedCard != null)
				{
				ss.FinishSelection();
				actions.Add(new CardReviveRequest(ss.revivedCard, 1));
				}
			}
			if(actions.Count > 0)
			{
				// The count is checked again before the head is updated.
				actions[0].CustomUpdate();
			}
        }
        else
        {
			CardManager.instance.DisableAllCardParticles();
            if(stuffLeft == 3)
            {
                stuffLeft--;
                // When the afterlife is empty, no select is queued, but the counter has already
                // moved on, so the next call goes straight to the draw.
                if(CardManager.instance.afterlifeCards.Count > 0)
                {
                    actions.Add(new CommReviveSelect("REVIVE"));
                }
            }

			else if(stuffLeft == 2)
			{
				actions.Add(new CommDrawRequestAction(1, "null"));
				stuffLeft --;
			}

			else if(stuffLeft == 1)
			{
                //DRAG COMM SELECT
                List<CommunityCard> validCards = new List<CommunityCard>();
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    if(!card.statusManager.allyProtected
                        && !card.statusManager.frozen)
                    {
                        validCards.Add(card);
                    }
                }
                // Every unprotected, unfrozen row-3 card is offered. If none qualifies, nothing is
                // queued and the next call finishes.
                if(validCards.Count > 0)
                {
                    int[] positions = {1};
                    actions.Add(new CommDragConsequence(validCards, positions, false));
                }
                stuffLeft--;
			}

			else if(stuffLeft == 0)
			{
                FinishAllCardActions();
			}
		}
    }

    public override void CustomAIUpdate()
    {
        // The whole AI queue is built on the first call only. Because the next block is not an
        // else, the head action also runs in that same call.
        if(!inProcess)
        {
            inProcess = true;
            List<CommunityCard> validCards = new List<CommunityCard>();
            foreach(GameObject gm in CardManager.instance.afterlifeCards)
            {
                validCards.Add(gm.GetComponent<CommunityCard>());
            }
            if(validCards.Count > 0)
            {
                // The search starts at 0, so if no afterlife card is worth more than 0, index 0 is
                // revived. Among equal top values the earliest card wins.
                int highestValue = 0;
                int chosenIndex = 0;
                for(int i = 0; i < validCards.Count; i++)
                {
                    if(validCards[i].properties.value > highestValue)
                    {
                        chosenIndex = i;
                        highestValue = validCards[i].properties.value;
                    }
                }

                actions.Add(new CardReviveAction(validCards[chosenIndex].cardID, 5));
            }
            actions.Add(new CommDrawAction(5, "null"));
            CommunityCard lastCard = CardManager.instance.GetMostValueCardInRangeMove(3, 3);
            if(lastCard != null)
            {
                actions.Add(new AINewCommMove(lastCard, lastCard.properties.value, 2));
            }
        }
        if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            // Once the queue is empty, the card takes itself out of the pending list. The same
            // call that first finds it empty does this.
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    public override void ReturnValue()
    {
        // Starts at a base of 10 and adds the value of the card that
        // GetMostValueCardInRangeMove(3, 3) finds. A found card worth 7 scores 17.
        int totalValue = 10;
        CommunityCard worstCard = CardManager.instance.GetMostValueCardInRangeMove(3, 3);
        if(worstCard != null)
        {
            totalValue += worstCard.properties.value;
        }

        // The comparison is strict, so a tie leaves the earlier best faction card in place.
        if(totalValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = totalValue;
        }
    }
}
