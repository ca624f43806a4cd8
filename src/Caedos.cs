using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effect of the Caedos faction card
//This faction card allows the player to draw two cards, pick one of them, and then kill community cards of the picked card's color until the player skips or none are left
public class Caedos : FactionCard
{
    private CommunityCard pickedCard;//The chosen card
    private List<CommunityCard> drawnCards;//The drawn cards, which are to be picked between in a selecting action
    /// <summary>
    /// This is a phase countdown. Values 4 and 3 each queue one draw, 2 queues the pick between the
    /// drawn cards, 1 repeats kill rounds, and 0 ends the card.
    /// </summary>
    private int actionsLeft = 4;//This card's actions have some order
    private CardColors pickedColor = CardColors.none;//The color of the picked card (for putting as value, in the first action)

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        if (!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            // drawnCards is filled from the top two deck cards on the first update, before any
            // draw is queued. Those two cards are what the pick offers.
            drawnCards = new List<CommunityCard>();

            //Get the two cards drawn for this card
            drawnCards.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
            drawnCards.Add(CardManager.instance.deckCards[1].GetComponent<CommunityCard>());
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

                    // pickedColor stays none until the pick, so the first selection taken here is
                    // treated as the pick and every later one as a kill.
                    if (pickedColor == CardColors.none)//If the player have not picked a card to set the color, then this selecting action is for that card
                    {
                        pickedCard = (CommunityCard)CardManager.instance.selectedCard;//Get the card

                        pickedColor = pickedCard.properties.cardColor;//Save the card color
                    }
                    else//Else, this selecting action is to kill cards of the chosen color
                    {
                        //Add a kill action to the stack of action in this frame
                        actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    }

                    CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected, it was chosen by the player
                }

                if (actions.Count > 0)//Sepearated in pevious if statement since this one is not meant to happen when we just pressed 'Skip' in a selection
                {
                    actions[0].CustomUpdate();
                }
            }
            else if(actionsLeft > 2)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                actionsLeft--;

                actions.Add(new CommDrawRequestAction(1));//Add a draw action to the stack of action in this frame
            }
            else if (actionsLeft == 2)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                actionsLeft--;

                actions.Add(new CommSelectAction(drawnCards, "PICK COMMUNITY", false));//Add a selecting action to the stack of action in this frame
            }
            else if (actionsLeft == 1)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                List<CommunityCard> killableCards = new List<CommunityCard>();

                for(int i = 1; i < 6; i++)//We iterate in every row except the middle one, as they can't be killed by the faction cards
                {
                    foreach(GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard card = cardObj.GetComponent<CommunityCard>();

                        // The picked card itself is excluded, so it can never be offered as a kill
                        // even though its color always matches.
                        if(!card.statusManager.allyProtected && card.properties.cardColor == pickedColor && card != pickedCard)//We can kill the card only if it doesn't have the allyProtect effect on it and it isn't the chosen card
                        {
                            killableCards.Add(card);//Add the community card to the list of possible kill options
                        }
                    }
                }

                // The kill list is rebuilt from the board on each round. Rounds repeat while
                // matching cards remain. A skip or an empty list moves the countdown to 0, and the
                // next update ends the card.
                if(!skippedAction && killableCards.Count > 0)//If we didn't skip the last selection and there are killable cards
                {
                    actions.Add(new CommSelectAction(killableCards, "KILL", true));//Add a selection action to the stack of action in this frame
                }
                else//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
                {
                    actionsLeft--;//Do something in the next frame
                }
            }
            else//Once the list of actions in the frame is empty, with all the functionalities for this faction card completed
            {
                FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
            }
        }
    }
}
