/*
 * Runs two kill picks as a state machine called once per update. Only female cards in rows 1 to 5
 * that are not ally-protected can be picked. Their value added to the points already killed must
 * not exceed 18. Each pick queues a CardKillRequest and adds the card's value to
 * pointsKilledSoFar, which narrows the second pick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class VirginStrike : FactionCard
{
    /// <summary>
    /// The running total of values picked so far, which limits later picks.
    /// </summary>
    int pointsKilledSoFar;
    int actionsLeft = 2;
    public VirginStrike()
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
			// The value is added as soon as the pick is made. The limit for the next pick then
			// takes it into account, even before the kill request has run.
			if(actions[0].GetType() == typeof(CommSelectAction))
			{
				if(CardManager.instance.selectedCard != null)
				{
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction) actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                pointsKilledSoFar += ((CommunityCard) CardManager.instance.selectedCard).properties.value;
				CardManager.instance.selectedCard = null;
				}
			}

			actions[0].CustomUpdate();
   
        }
        else if(actionsLeft > 0)
        {
            actionsLeft--;
            //SELECT CARD
            List<CommunityCard> selectableCards = new List<CommunityCard>();
            for(int i = 1; i < 6; i++)
            {
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard comm = gm.GetComponent<CommunityCard>();
                    // If the first kill was worth 10, the second pick offers only cards worth 8 or
                    // less. If no card qualifies, nothing is queued and the counter still drops.
                    if(!comm.statusManager.allyProtected
                        && comm.properties.value + pointsKilledSoFar <= 18
                        && comm.properties.sex == CommunityCardValues.Sex.female)
                    {
                        selectableCards.Add(comm);
                    }
                }
            }

            if(selectableCards.Count > 0)
            {
                actions.Add(new CommSelectAction(selectableCards, "KILL", false));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
