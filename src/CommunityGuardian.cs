using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effect of the CommunityGuardian faction card
//This faction card allows the player to draw two cards, pick any of them or none, and move the ally cards of the chosen color
public class CommunityGuardian : FactionCard
{
    private CommunityCard drawnCard1;//The first drawn card
    private CommunityCard drawnCard2;//The second drawn card
    private CommunityCard chosenCard;//The chosen card
    private CardColors color1;//The color of the first drawn card
    private CardColors color2;//The color of the second drawn card
    private CardColors chosenColor;//The color of the chosen card
    List<CommunityCard> possibleMoves;//The possible movements this faction card action can apply
    /// <summary>
    /// This counts down 3, 2, 1, 0. The first two phases each queue a draw action, phase 1 settles
    /// the chosen color, and phase 0 offers the moves.
    /// </summary>
    private int stuffLeft = 3;//A counter to get to do all this card's stuff, which go in order

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        if(!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            // The two drawn cards and their colors are read from the deck top on the first update,
            // before any draw action runs.
            possibleMoves = new List<CommunityCard>();

            //We get the drawn cards from the deck
            drawnCard1 = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            drawnCard2 = CardManager.instance.deckCards[1].GetComponent<CommunityCard>();
            //We get their card colors
            color1 = drawnCard1.properties.cardColor;
            color2 = drawnCard2.properties.cardColor;
        }
        else//Normal updates
        {
            if (actions.Count > 0)//If there are pending actions, we call their update
            {
                if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)//If we are currently choosing what card will move around (this action's update is constantly called while we  choose a card)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;//Disable the card button as we God forbid don't mess up the game

                    ((CommSelectAction)actions[0]).FinishSelection();//Finish the action that allows card selecting

                    // possibleMoves is filled at pick time, from position 3 only. It keeps cards
                    // of the picked color that are neither frozen nor ally protected.
                    chosenCard = (CommunityCard)CardManager.instance.selectedCard;//Get the chosen card
                    chosenColor = chosenCard.properties.cardColor;//Get the chosen card's color

                    //Get the card that are available to move based on the selected color
                    foreach(GameObject cardObj in CardManager.instance.cardsOnBoard[3])//Needs to only be on the ally row for the CommSelectAction to have valid inputs
                    {
                        CommunityCard card = cardObj.GetComponent<CommunityCard>();

                        if(card.properties.cardColor == chosenColor && !card.statusManager.frozen && !card.statusManager.allyProtected)
                        {
                            possibleMoves.Add(card);
                        }
                    }

                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected, it was chosen by the player
                }

                actions[0].CustomUpdate();
            }
            else//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                CardManager.instance.DisableAllCardParticles();

                if (stuffLeft > 1)//Draw the cards
                {
                    stuffLeft--;

                    actions.Add(new CommDrawRequestAction(2));//Add a draw action to the stack of action in this frame
                }
                else if (stuffLeft == 1)//If the cards' color is different, add a selecting action, else, do nothing but move on to the next update
                {
                    stuffLeft--;


                    // When both colors match, there is no choice to make. The first drawn card
                    // stands in as the pick, and its color fills possibleMoves directly.
                    if (color1 != color2)
                    {
                        bool cardsAreOfPossibleColor = false;//We need to check if we can select any of them before the select action, this prevents the select action to be empty (empty select action result in the player not being able to skip the whole faction card's influence)
                        foreach(GameObject cardObj in CardManager.instance.cardsOnBoard[3])
                        {
                            if(cardObj.GetComponent<CommunityCard>().properties.cardColor == color1 || cardObj.GetComponent<CommunityCard>().properties.cardColor == color2)
                            {
                                cardsAreOfPossibleColor = true;
                                break;
                            }
                        }
                        // When no card at position 3 matches either color, no selection is queued
                        // and possibleMoves stays empty, so the next update ends the card.
                        if(cardsAreOfPossibleColor)
                        {
                            List<CommunityCard> selectableCards = new List<CommunityCard> { drawnCard1, drawnCard2 };

                            actions.Add(new CommSelectAction(selectableCards, "PICK COMMUNITY", false));//Add a selecting action to the stack of action in this frame
                        }
                    }
                    else//Else, instead of adding a select action, we just show the allowed movements
                    {
                        chosenCard = drawnCard1;
                        chosenColor = color1;

                        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[3])
                        {
                            CommunityCard card = cardObj.GetComponent<CommunityCard>();

                            if (card.properties.cardColor == chosenColor && !card.statusManager.frozen && !card.statusManager.allyProtected)
                            {
                                possibleMoves.Add(card);
                            }
                        }
                    }
                }
                else//We are done, either of the selection actions have been completed or skipped, so allowed movements cards are set
                {
                    // Cards that have left position 3 are dropped before each new move action. The
                    // card finishes only once possibleMoves is empty.
                    if (possibleMoves.Count > 0)
                    {
                        //Only the cards that are still in the ally row can be moved
                        List<CommunityCard> cardsToRemove = new List<CommunityCard>();
                        foreach (CommunityCard card in possibleMoves)
                        {
                            if (CardManager.instance.FindCurrentPosition(card) != 3)
                            {
                                cardsToRemove.Add(card);
                            }
                        }
                        foreach (CommunityCard card in cardsToRemove)
                        {
                            possibleMoves.Remove(card);
                        }

                        if (possibleMoves.Count > 0)
                        {
                            int[] movements = { 2 };
                            actions.Add(new CommDragConsequence(possibleMoves, movements, false));//Add a move to the stack of action in this frame
                        }
                    }
                    else//We didn't have any cards to move
                    {
                        UIManager.instance.selectingCardBackground = false;//We also get a bug were the background needed to be re-disabled, this fixes it
                        FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
                    }
                }
            }
        }
    }
}
