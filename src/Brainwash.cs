using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effectof the Brainwash faction card
//This faction card allows the player to kill up to two ally community cards, as long as their total morality cost (value) doesn't exceed the value of the drawn cards
//It also allows the player to draw two cards before killing
public class Brainwash : FactionCard
{
    /// <summary>
    /// This is the kill budget. It is lowered by the value of each card picked to die, so every
    /// later kill offer has to fit what is left.
    /// </summary>
    private int killValueLimit;
    private int drawsLeft = 2;
    private int killsLeft = 2;

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        // The first update only resets selection state and reads the deck. The limit comes from
        // deckCards[0] and deckCards[1] as they stand now, before either draw action has run.
        // Example: values 3 and 5 give a limit of 8.
        if(!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            //As the killValueLimit will be reduced by every kill, we first need the values of the two cards that where played on this faction card, to be able to calculate them at the end
            killValueLimit = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.value;
            killValueLimit += CardManager.instance.deckCards[1].GetComponent<CommunityCard>().properties.value;
        }
        else//Normal updates
        {
            if(actions.Count > 0)//If there are pending actions, we call their update
            {
                // The limit drops at the moment a card is picked. Example: with a limit of 8 and a
                // first kill worth 5, the second round only offers cards worth 3 or less.
                if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)//If we are currently choosing what card will be killed (this action's update is constantly called while we  choose a card)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;//Disable the card button as we God forbid don't mess up the game

                    ((CommSelectAction)actions[0]).FinishSelection();//Finish the action that allows card selecting

                    //Update the kill value limit variable for this card
                    killValueLimit -= ((CommunityCard)CardManager.instance.selectedCard).properties.value;

                    //Add a kill action to the stack of action in this frame
                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                    CardManager.instance.selectedCard = null;//We make this null as this card's behavior assumes that when a community card has been selected and the player didn't choose it, it was by mistake
                }

                actions[0].CustomUpdate();
            }
            else if(drawsLeft > 0)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                // Both draws finish before any kill is offered, because each branch is reached
                // only after the action list has emptied.
                drawsLeft--;

                actions.Add(new CommDrawRequestAction(3));//Add a draw action to the stack of action in this frame
            }
            else if (killsLeft > 0)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                List<CommunityCard> possibleKills = new List<CommunityCard>();

                foreach(GameObject cardObj in CardManager.instance.cardsOnBoard[4])//We get the posible options to kill from the ally row
                {
                    CommunityCard card = cardObj.GetComponent<CommunityCard>();
                    // A card worth exactly the remaining limit still qualifies, since the test is
                    // >= 0. Locked cards are never offered.
                    if(!card.properties.isLocked && (killValueLimit - card.properties.value) >= 0)
                    {
                        possibleKills.Add(card);
                    }
                }

                // If no ally in row 4 fits the budget, the card ends straight away, even when a
                // kill is still left.
                if(possibleKills.Count > 0)//We had allies in the ally row
                {
                    killsLeft--;
                    actions.Add(new CommSelectAction(possibleKills, "KILL", false));//Add a selection action to the stack of action in this frame
                }
                else//We didn't have allies in the ally row
                {
                    FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
                }
            }
            else//Once the list of actions in the frame is empty, with the other two functionalities for this faction card completed
            {
                FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
            }
        }
    }
}
