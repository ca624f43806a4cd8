using UnityEngine;
using TMPro;

public class Banishment_Condition : ConditionToPlay { //When the player tries to play a card, it first looks for the conditions to play (Ex. is only playable when the Highlander card is played to apply the normal functionality)
    //The CheckCardAndReset function in the playerscript class checks if: 1) Card has a condition 2) Condition has been met, so it can be played
    //This script looks for the components attached to the faction and community cards that serve as the condition for the play
    //Returns a boolean, if true, the card can be played. Otherwise, the card can't be played. Creates a new instance when CheckCardAndReset() is called
    public Banishment_Condition() { //Constructor
        //Scripts with "Condition" at the end ex. "Highlander_Condition" are attached to the card whose effect has a specific condition to be met in order to apply its normal functionality
        //If the card's condition has been met, return true, otherwise return false
    }
    /// <summary>
    /// Needs at least one card that is neither frozen nor ally protected in rows 1 and 2, and at
    /// least one such card in rows 4 and 5.
    /// </summary>
    public override bool CanPlayRightNow() {//This is the card's condition to play

        int rowSizePlusThirty = 0;//Possible locks on the plus thirty row
        int rowSizeNegativeForty = 0;//Possible locks on the negative forty row

        // Row 0 is never read. Row 3 is walked, but its cards feed neither total.
        for(int rowCounter = 1; rowCounter < 6; ++rowCounter)
        {
            foreach (GameObject cardCopy in CardManager.instance.cardsOnBoard[rowCounter])
            {
                CommunityCard commie = cardCopy.GetComponent<CommunityCard>();
                if (!commie.statusManager.frozen && !commie.statusManager.allyProtected)//if !frozen or !allyProtected
                {
                    // Example: a free card in row 1 and a frozen card in row 4 give 1 and 0, so
                    // the play is refused.
                    if (rowCounter < 3)
                    {
                        rowSizePlusThirty++;
                    }
                    else if (rowCounter > 3)
                    {
                        rowSizeNegativeForty++;
                    }
                }
            }
        }
        if(rowSizePlusThirty > 0 && rowSizeNegativeForty > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
