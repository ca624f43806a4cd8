using System.Collections.Generic;
using UnityEngine;

public class IrresistibleCharm_Condition : ConditionToPlay { //When the player tries to play a card, it first looks for the conditions to play (Ex. is only playable when the Highlander card is played to apply the normal functionality)
    //The CheckCardAndReset function in the playerscript class checks if: 1) Card has a condition 2) Condition has been met, so it can be played
    //This script looks for the components attached to the faction and community cards that serve as the condition for the play
    //Returns a boolean, if true, the card can be played. Otherwise, the card can't be played. Creates a new instance when CheckCardAndReset() is called
    public IrresistibleCharm_Condition() { //Constructor
        //Scripts with "Condition" at the end ex. "Highlander_Condition" are attached to the card whose effect has a specific condition to be met in order to apply its normal functionality
        //If the card's condition has been met, return true, otherwise return false
    }
    /// <summary>
    /// Playable only when row 3 has three or more cards that are neither frozen nor ally protected.
    /// Color does not matter.
    /// </summary>
    public override bool CanPlayRightNow() {

        List<CommunityCard> possibleMoves = new List<CommunityCard>();//Used to only make operation if minimun three possible options

        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[3])//Limited here as it is what limits the card's functionality too
        {
            CommunityCard card = cardObj.GetComponent<CommunityCard>();

            if (!card.statusManager.allyProtected && !card.statusManager.frozen)//We can only move down cards that don't have the allyProtected or frozen effect
            {
                possibleMoves.Add(card);//Just add as this effect has no color limitations
            }
        }

        // Example: four cards in row 3, one of them frozen, leave three, which is enough for the
        // play.
        if(possibleMoves.Count >= 3)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
