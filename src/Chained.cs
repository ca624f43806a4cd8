using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effect of the Chained faction card
//This faction card allows the player to draw a community card, move it alone four times and kills every ally community card of the card it's picked in every column it pass though
//The movements of this faction card aren't as forced/limited as a normal faction card move
//The interaction of drawn workes as a normal community card draw interaction
public class Chained : FactionCard
{
    private CommunityCard lastDrawnCard;//The drawn card
    private CardColors lastDrawnColor;//The color of the drawn card
    /// <summary>
    /// The three counters start equal. Each step runs only while its counter is not below the later
    /// ones, which forces the order draw, move, kill check, four times over.
    /// </summary>
    private int drawsLeft = 4;//This card's actions have some order, and it must do them four times
    private int movesLeft = 4;//This card's actions have some order, and it must do them four times
    private int possibleKillsLeft = 4;//This card's actions have some order, and it must do them four times

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        if (!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected and the player didn't choose it, it was by mistake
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
            else if(drawsLeft > 0 && drawsLeft >= movesLeft && drawsLeft >= possibleKillsLeft)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                drawsLeft--;

                // The deck top is captured before the draw action is queued. Its color is stored
                // here and used for the kill match in the same round.
                lastDrawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();//We store the drawed card for further use
                lastDrawnColor = lastDrawnCard.properties.cardColor;//We store the card's color

                actions.Add(new CommDrawRequestAction(true, true));//Add a draw action to the stack of action in this frame, we put 'takeCardDontMove' to true
            }
            else if(movesLeft > 0 && movesLeft >= possibleKillsLeft)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                movesLeft--;

                List<CommunityCard> possibleMoves = new List<CommunityCard> { lastDrawnCard };//We only have one possible move

                // Only the drawn card is offered for movement, with these two direction values
                // passed to CommDragConsequence.
                int[] movementDirections = { 1, 3 };//Our movement options for the drawn card

                actions.Add(new CommDragConsequence(possibleMoves, movementDirections, false));//Add a move action to the stack of action in this frame
            }
            else if(possibleKillsLeft > 0)//Once the list of actions in the frame is empty and kills are allowed (card must move up first), we are ready to do the next functionality for this faction card
            {
                // This counter drops whether or not a kill is offered, so each of the four rounds
                // allows at most one kill selection.
                possibleKillsLeft--;

                CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected and the player didn't choose it, it was by mistake

                // A kill is offered only while the drawn card sits at position 3. Anywhere else,
                // this round passes with nothing queued.
                if (CardManager.instance.FindCurrentPosition(lastDrawnCard) == 3)//If the card is in the ally row
                {
                    List<CommunityCard> possibleKills = new List<CommunityCard>();

                    for(int i = 1; i < 6; i++)//We iterate in every row except the middle one, as they can't be killed by the faction cards
                    {
                        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = cardObj.GetComponent<CommunityCard>();
                            // The match uses the color stored at draw time, and the drawn card is
                            // left out of its own kill list.
                            if(!card.statusManager.allyProtected && card.properties.cardColor == lastDrawnColor && card != lastDrawnCard)//We can kill the card only if it doesn't have the allyProtect effect on it and it isn't the chosen card
                            {
                                possibleKills.Add(card);
                            }
                        }
                    }

                    // When nothing matches, no action is queued, and the next update moves on to
                    // the next draw or ends the card.
                    if(possibleKills.Count > 0)//We have possible enough cards to kill and the card it's  in the ally row
                    {
                        actions.Add(new CommSelectAction(possibleKills, "KILL", false));//Add a selecting action to the stack of action in this frame
                    }
                }
            }
            else//Once the list of actions in the frame is empty, with all the functionalities for this faction card completed
            {
                FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
            }
        }
    }
}
