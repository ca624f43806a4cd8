using UnityEngine;

public class Absorption_Condition : ConditionToPlay { //When the player tries to play a card, first check if card has a condition to play (Ex. is only playable when the Highlander card is played to apply the normal functionality)
    //The CheckCardAndReset function in the playerscript class checks if: 1) Card has a condition 2) Condition has been met, so it can be played
    //This script looks for the components attached to the faction and community cards that serve as the condition for the play
    //Returns a boolean, if true, the card can be played. Otherwise, the card can't be played. Creates a new instance when CheckCardAndReset() is called
    public Absorption_Condition() { //Constructor
        //Scripts with "Condition" at the end ex. "Highlander_Condition" are attached to the card whose effect has a specific condition to be met in order to apply its normal functionality
        //If the card's condition has been met, return true, otherwise return false
    }
    /// <summary>
    /// Playable only when rows 1 and 2 together hold at least one card, and rows 4 and 5 together
    /// hold at least one card. Any card counts here, frozen or protected ones included.
    /// </summary>
    public override bool CanPlayRightNow() {

        int communityRowSize = CardManager.instance.cardsOnBoard[1].Count + CardManager.instance.cardsOnBoard[2].Count;
        int darkMatterCardsSize = CardManager.instance.cardsOnBoard[4].Count + CardManager.instance.cardsOnBoard[5].Count;
        if ((darkMatterCardsSize > 0) && (communityRowSize > 0)) {
            return true;
        } else {
            return false;
        }
    }
}
