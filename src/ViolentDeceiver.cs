/*
 * Revives cards picked at random from the afterlife in two modes that share the actions queue. For
 * the player, three steps each pick a random afterlife card. Each queues a CardReviveRequest whose
 * number depends on the card's starting position. For the AI, up to three distinct afterlife cards
 * are picked at random on the first call and revived with CardReviveAction. ReturnValue scores the
 * card from the afterlife's size and values so the AI can compare it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ViolentDeceiver : FactionCard
{
    /// <summary>
    /// Counts the three random revive steps down to 0.
    /// </summary>
    int stuffLeft = 3;
    public ViolentDeceiver()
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
            actions[0].CustomUpdate();
        }
        else if(stuffLeft > 0)
        {
            stuffLeft--;
            //RANDOM CARD TO REVIVE
            if(CardManager.instance.afterlifeCards.Count > 0)
            {
                // With int bounds, Random.Range excludes the maximum, so the index always falls
                // inside the afterlife list.
                int randIndex = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard chosenCard = CardManager.instance.afterlifeCards[randIndex].GetComponent<CommunityCard>();
                // Allies map to 0, loyalists to 1 and recruits to 2. A card with any other
                // starting position queues nothing, but the step is still used up.
                if(chosenCard.properties.startingPosition == StartingPosition.allies)
                {
                    actions.Add(new CardReviveRequest(chosenCard, 0));
                }
                else if(chosenCard.properties.startingPosition == StartingPosition.loyalists)
                {
                    actions.Add(new CardReviveRequest(chosenCard, 1));
                }
                else if(chosenCard.properties.startingPosition == StartingPosition.recruits)
                {
                    actions.Add(new CardReviveRequest(chosenCard, 2));
                }
            }
        }
        else if(stuffLeft <= 0)
        {
            FinishAllCardActions();
        }
    }

    public override void CustomAIUpdate()
    {
        if(!inProcess)
        {
            // The whole AI queue is built on the first call, and the head action runs in that same
            // call.
            inProcess = true;

            int cardsRemaining = CardManager.instance.afterlifeCards.Count;
            List<CommunityCard> validCards = new List<CommunityCard>();
            foreach(GameObject gm in CardManager.instance.afterlifeCards)
            {
                validCards.Add(gm.GetComponent<CommunityCard>());
            }
            if(validCards.Count > 0)
            {
                // Each pick is removed from validCards, so the three picks are distinct.
                // cardsRemaining limits how many are made: with two afterlife cards only two
                // revives are queued.
                for(int i = 0; i < 3; i++)
                {
                    if(cardsRemaining > 0)
                    {
                        int randInd = UnityEngine.Random.Range(0, validCards.Count);
                        switch(validCards[randInd].properties.startingPosition)
                        {
                            // In this mode recruits map to 4, loyalists to 5 and allies to 6.
                            case StartingPosition.recruits:
                                actions.Add(new CardReviveAction(validCards[randInd].cardID, 4));
                                break;
                            case StartingPosition.loyalists:
                                actions.Add(new CardReviveAction(validCards[randInd].cardID, 5));
                                break;
                            case StartingPosition.allies:
                                actions.Add(new CardReviveAction(validCards[randInd].cardID, 6));
                                break;
                        }
                        validCards.Remove(validCards[randInd]);
                        cardsRemaining--;
                    }
                }
            }
        }

        if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    public override void ReturnValue()
    {
        int val = 0;

        int cardAmount = CardManager.instance.afterlifeCards.Count;
        // With more than three afterlife cards the score is a flat 20. With one to three it is the
        // sum of their values, so values 4, 6 and 5 score 15. With none it stays 0.
        if(cardAmount > 3)
        {
            val = 20;
        }
        else if(cardAmount == 3)
        {
            val += CardManager.instance.afterlifeCards[0].GetComponent<CommunityCard>().properties.value;
            val += CardManager.instance.afterlifeCards[1].GetComponent<CommunityCard>().properties.value;
            val += CardManager.instance.afterlifeCards[2].GetComponent<CommunityCard>().properties.value;
        }
        else if(cardAmount == 2)
        {
            val += CardManager.instance.afterlifeCards[0].GetComponent<CommunityCard>().properties.value;
            val += CardManager.instance.afterlifeCards[1].GetComponent<CommunityCard>().properties.value;
        }
        else if(cardAmount == 1)
        {
            val += CardManager.instance.afterlifeCards[0].GetComponent<CommunityCard>().properties.value;
        }

        // The comparison is strict, so a tie leaves the earlier best faction card in place.
        if(val > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = val;
        }
    }
}
