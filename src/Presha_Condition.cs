using UnityEngine;

public class Presha_Condition : ConditionToPlay { //When the player tries to play a card, it first looks for the conditions to play (Ex. is only playable when the Highlander card is played to apply the normal functionality)
    //The CheckCardAndReset function in the playerscript class checks if: 1) Card has a condition 2) Condition has been met, so it can be played
    //This script looks for the components attached to the faction and community cards that serve as the condition for the play
    //Returns a boolean, if true, the card can be played. Otherwise, the card can't be played. Creates a new instance when CheckCardAndReset() is called
    public Presha_Condition() { //Constructor
        //Scripts with "Condition" at the end ex. "Highlander_Condition" are attached to the card whose effect has a specific condition to be met in order to apply its normal functionality
        //If the card's condition has been met, return true, otherwise return false
    }
    /// <summary>
    /// Counts free cards, meaning neither frozen nor ally protected, in three bands: rows 1 and 2,
    /// row 3, and rows 4 and 5. It needs at least 3, 2 and 1 of them respectively.
    /// </summary>
    public override bool CanPlayRightNow() {

        int individualSize = 0;

        int minusFortySize = 0;
        int allySize = 0;

        for (int rowCounter = 1; rowCounter < 6; ++rowCounter) {//Could be a method in cardmanager class since this is used in couple more faction and community cards but the rowDistance is slightly different

            foreach (GameObject cardCopy in CardManager.instance.cardsOnBoard[rowCounter]) {
                CommunityCard commie = cardCopy.GetComponent<CommunityCard>();
                if (!commie.statusManager.frozen && !commie.statusManager.allyProtected) {//if !frozen or !allyProtected
                    // Example: three free cards in rows 1 and 2, two in row 3 and none in rows 4
                    // and 5 refuse the play.
                    if (rowCounter < 3) {
                        individualSize++;
                    } else if (rowCounter == 3) {
                        minusFortySize++;
                    } else if (rowCounter > 3) {
                        allySize++;
                    }
                }
            }
        }
        if (allySize >= 1 && minusFortySize >= 2 && individualSize >= 3) {//Checks if all specified rows has enough movable cards
            return true;
        } else {
            return false;
        }
    }
}
