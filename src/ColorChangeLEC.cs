using System.Collections.Generic;
using UnityEngine;

//Class used to implement the lasting effect of the faction cards that change all community cards in a row to a specify color
public class ColorChangeLEC : LastingEffectCard//Inherits from the base class for lasting effect cards
{
    private int endCounter = 0;//We use a counter, as not every action for every community card is called at once, we need to count until they all are completed, which is when the counter gets to four

    //Variables for the inspector
    [Header("Color Change Lasting Effect")]
    public CardColors cardColor;//The color that will change the community cards if this lasting effect is applied to any community card row

    public bool enterOnce = false;//Public as the $this faction card uses a special unique behavior for this lasting effect, this variable triggers the normal and special behavior for this lasting effect

    //Function to check if the lasting effect could be applied to a row
    public override void CheckPossibleRows()
    {
        // The body runs once per card. Each of the four indirect rows is offered only while no
        // lasting effect already sits in it, so anywhere from all four rows to none may be
        // offered.
        if(!checkedPossibleRows)//First time through
        {
            checkedPossibleRows = true;
            //We enable the possible row indicators
            //If the player already played a lasting effect, there will only be one possible row, if there is another lasting effect already played at the same row as whatever the row where  'this' lasting effect was played, then there will be zero rows
            if (FactionManager.instance.rowEffectsCards[(int)RowIndicators.indirectPositiveUp] == null)
            {
                ParticleManager.instance.showRowParticles((int)RowIndicators.indirectPositiveUp);//We enable the row indicator laying particles
                ParticleManager.instance.showAreaParticles((int)SpecialCardAreas.indirectPositiveUp, CardParticleState.blue);//We enable the special card area indicator blue particles

                // rowAvailable marks the same rows that get particles, indexed by the
                // RowIndicators value.
                rowAvailable[(int)RowIndicators.indirectPositiveUp] = true;
            }
            if (FactionManager.instance.rowEffectsCards[(int)RowIndicators.indirectPositiveDown] == null)
            {
                ParticleManager.instance.showRowParticles((int)RowIndicators.indirectPositiveDown);//We enable the row indicator laying particles
                ParticleManager.instance.showAreaParticles((int)SpecialCardAreas.indirectPositiveDown, CardParticleState.blue);//We enable the special card area indicator blue particles

                rowAvailable[(int)RowIndicators.indirectPositiveDown] = true;
            }
            if (FactionManager.instance.rowEffectsCards[(int)RowIndicators.indirectNegativeUp] == null)
            {
                ParticleManager.instance.showRowParticles((int)RowIndicators.indirectNegativeUp);//We enable the row indicator laying particles
                ParticleManager.instance.showAreaParticles((int)SpecialCardAreas.indirectNegativeUp, CardParticleState.blue);//We enable the special card area indicator blue particles

                rowAvailable[(int)RowIndicators.indirectNegativeUp] = true;
            }
            if (FactionManager.instance.rowEffectsCards[(int)RowIndicators.indirectNegativeDown] == null)
            {
                ParticleManager.instance.showRowParticles((int)RowIndicators.indirectNegativeDown);//We enable the row indicator laying particles
                ParticleManager.instance.showAreaParticles((int)SpecialCardAreas.indirectNegativeDown, CardParticleState.blue);//We enable the special card area indicator blue particles

                rowAvailable[(int)RowIndicators.indirectNegativeDown] = true;
            }
        }
    }


    //Function that allows the lasting effect to be applied to the selected row
    //The way this function sets this lasting effect is similar to most faction cards, just that the community card's effects stay the same instead of locking in their action
    public override void RowEffectMove()
    {
        if (!inProcess)//This must have a different behavior, we need to avoid any community card changing color before this lasting effect is visible, despite having been already set
        {
            inProcess = true;//To avoid multithreading problems with the faction player turn

            // inProcess is cleared again below, so this block runs on every call. The fatherCard
            // check is what stops a second ColorChangeStatus from this card being added to a card
            // that already has one.
            for (int j = 0; j < CardManager.instance.cardsOnBoard[currentRow].Count; j++)
            {
                CommunityCard card = CardManager.instance.cardsOnBoard[currentRow][j].GetComponent<CommunityCard>();

                CommCardStatusManager commStatus = card.GetComponent<CommCardStatusManager>();//We get the status manager of the card

                //We first need to make sure the card doesn't have a color change status from this card (although chronologically is not possible that a card has it)
                bool statusPlaced = false;
                foreach (CommCardStatus status in commStatus.statusList)
                {
                    if (status.fatherCard == this)
                    {
                        statusPlaced = true;
                    }
                }
                //If we didn't find the status, then we need to place it to this card
                if (!statusPlaced)
                {
                    commStatus.statusList.Add(new ColorChangeStatus(this, cardColor));//Aad the color change status to the card
                    commStatus.UpdateStatus();//Update the card's status to reflect the new color
                }
            }

            // The score UI is refreshed once, after the whole row has been recolored.
            CardManager.instance.UpdateScoreUI();//Update the score UI of the game

            inProcess = false;
        }

        // AI actions run one at a time from the head of the list. When the list is empty, this
        // card leaves rowEffectsPlaying and the AI turn end check runs.
        if (AIActions.Count > 0)
        {
            Debug.Log(AIActions[0]);
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();//Do this action if it has any position-related function
        }
        else
        {
            //Actions is empty now, so we are done with this AI faction card

            FactionManager.instance.rowEffectsPlaying.Remove(this);//Tell the FactionManager that this AI card is done

            //Below is something special that is only done (can only be done) by AI player when playing lasting effects (just this line)
            AIAction.CheckIfTurnEnded();//Check if the AI turn ended after this faction card's action
        }
    }

    public override void ReturnValue() { }//Lasting Effects for faction players don't apply to AI
}
