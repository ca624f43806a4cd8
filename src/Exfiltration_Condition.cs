using UnityEngine;

public class Exfiltration_Condition : ConditionToPlay { //When the player tries to play a card, it first looks for the conditions to play (Ex. is only playable when the Highlander card is played to apply the normal functionality)
    //The CheckCardAndReset function in the playerscript class checks if: 1) Card has a condition 2) Condition has been met, so it can be played
    //This script looks for the components attached to the faction and community cards that serve as the condition for the play
    //Returns a boolean, if true, the card can be played. Otherwise, the card can't be played. Creates a new instance when CheckCardAndReset() is called
    public Exfiltration_Condition() { //Constructor
        //Scripts with "Condition" at the end ex. "Highlander_Condition" are attached to the card whose effect has a specific condition to be met in order to apply its normal functionality
        //If the card's condition has been met, return true, otherwise return false
    }
    /// <summary>
    /// Playable if either test passes. One test is a free card in row 5 sharing its color with a
    /// free card in rows 1 or 2. The other is a non-empty afterlife. Free means neither frozen nor
    /// ally protected.
    /// </summary>
    public override bool CanPlayRightNow() {

        bool possible1 = false;
        bool possible2 = false;
        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[5])
        {
            CommunityCard card1 = cardObj.GetComponent<CommunityCard>();
            if (!card1.statusManager.frozen && !card1.statusManager.allyProtected)
            {
                // The scan keeps going after a match, but it only ever sets possible1 and never
                // clears it.
                for (int j = 1; j < 3; j++)
                {
                    foreach (GameObject cardObj2 in CardManager.instance.cardsOnBoard[j])
                    {
                        CommunityCard card2 = cardObj2.GetComponent<CommunityCard>();
                        if (!card2.statusManager.frozen && !card2.statusManager.allyProtected && card2.properties.cardColor == card1.properties.cardColor)
                        {
                            possible1 = true;
                        }
                    }
                }
            }
        }

        if (CardManager.instance.afterlifeCards.Count > 0)
        {
            possible2 = true;
        }

        if(possible1 || possible2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
