using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effectof the Cobalt faction card
//This faction card allows the player to draw the first DarkMatter card in the deck, kill all the ally community cards in the ally row that are DarkMatter cards, if there is a DarkMatter card in the plus forty row, and once this interaction ends, kill any community card that have the allyProtect status from the ally row
public class Cobalt : FactionCard
{
    /// <summary>
    /// Phase 1 sets this to the number of black cards in rows 1 and 2. Each of those cards grants
    /// one kill round.
    /// </summary>
    private int killsLeft = 0;//The number of kills this card can still do
    private int actionsLeft = 2;//This card's actions have some order

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        if(!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else//Normal updates
        {
            if (actions.Count > 0)//If there are pending actions, we call their update
            {
                if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)//If we are currently choosing what card will be killed (this action's update is constantly called while we  choose a card)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;//Disable the card button as we God forbid don't mess up the game

                    ((CommSelectAction)actions[0]).FinishSelection();//Finish the action that allows card selecting

                    //Add a kill action to the stack of action in this frame
                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected, it was chosen by the player
                }

                if (actions.Count > 0)//Not in previous if statement as this update is not needed when pressing 'Skip'
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();//As it is going to be used both in ifs and elses, we use a common space where particles are disabled

                if (actionsLeft == 2)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
                {
                    // "null" here is a literal string marker, not a null reference. It stays only
                    // when the deck holds no black card, and in that case no draw is queued.
                    string dmCardID = "null";//We need the first dark matter card we fine in the deck
                    foreach(GameObject deckObj in CardManager.instance.deckCards)
                    {
                        CommunityCard card = deckObj.GetComponent<CommunityCard>();
                        if(card.properties.cardColor == CardColors.black)//If the card is a dark matter card
                        {
                            dmCardID = card.cardID;
                            
                            break;
                        }
                    }

                    if (dmCardID != "null")//If we found a dark matter card
                    {
                        actions.Add(new CommDrawRequestAction(0, dmCardID));//Add a draw action to the stack of action in this frame
                    }

                    actionsLeft--;
                }
                else if(actionsLeft == 1)
                {
                    // Counting happens only after the draw action has finished, because this
                    // branch is reached only once the action list is empty.
                    for (int i = 1; i < 3; i++)//We need to check all the rows, as all the kills happen at once
                    {
                        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = cardObj.GetComponent<CommunityCard>();
                            // Example: two black cards spread across rows 1 and 2 give two kill
                            // rounds.
                            if (card.properties.cardColor == CardColors.black)//If the card is a dark matter card
                            {
                                killsLeft++;
                            }
                        }
                    }

                    actionsLeft--;
                }
                else if (killsLeft > 0)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
                {
                    List<CommunityCard> killableCards = new List<CommunityCard>();

                    for(int i = 4; i < 6; i++)//We must only iterate in the individual and ally row, as the only dark matter card we can kill is in the plus forty row and killable cards can't be in there
                    {
                        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = cardObj.GetComponent<CommunityCard>();
                            if(!card.statusManager.allyProtected)//We can kill the card only if it doesn't have the allyProtect effect on it
                            {
                                killableCards.Add(card);//Add the community card to the list of possible kill options
                            }
                        }
                    }

                    // killsLeft drops even when nothing is killable, so the rounds always run out.
                    // A round with no target simply passes without a selection.
                    if(killableCards.Count > 0)//If we can kill at least one card
                    {
                        actions.Add(new CommSelectAction(killableCards, "KILL", false));//Add a selection action to the stack of action in this frame
                    }

                    killsLeft--;
                }
                else//Once the list of actions in the frame is empty, with the three functionalities for this faction card completed
                {
                    FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
                }
            }
        }
    }
}
