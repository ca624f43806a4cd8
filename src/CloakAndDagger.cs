using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effectof the CloakAndDagger faction card
//This faction card allows the player to move every black community card that isn't frozen or protected
public class CloakAndDagger : FactionCard
{
    private bool alreadyMoved = false;
    private int actionsLeft = 2;
    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        // The first update only clears selection and particles. The move is set up on a later
        // update.
        if(!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else//Normal updates
        {
            if(actions.Count > 0)//If there are pending actions, we call their update
            {
                actions[0].CustomUpdate();
            }
            else if(!alreadyMoved)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                // This flag is set before the list is built, so the move is offered at most once.
                // An empty list queues nothing, and the next update ends the card.
                alreadyMoved = true;//For next frame

                List<CommunityCard> possibleMoves = new List<CommunityCard>();//The cards that can be moved for this faction card's action

                for(int i = 1; i < 6; i++)
                {
                    foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard card = cardObj.GetComponent<CommunityCard>();
                        if(!card.statusManager.allyProtected && !card.statusManager.frozen && card.properties.cardColor == CardColors.black)//We can move a card only if it doesn't have an allyProtected or frozen effect and it's black  
                        {
                            possibleMoves.Add(card);
                        }
                    }
                }

                if(possibleMoves.Count > 0)//If we can move at least one card
                {
                    int[] limitedMovements = { 0 };

                    actions.Add(new CommDragConsequence(possibleMoves, limitedMovements, false));//Add a move to the stack of action in this frame
                }
            }
            else//Once the list of actions in the frame is empty, with all the functionalities for this faction card completed
            {
                FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
            }
        }
    }
}
