/*
 * Animates the AI moving a chosen community card to the column given by its starting position's
 * integer value plus 3, timed by AIPlayerNew.instance.counter as in AINewCommMove. The first call
 * counts the move, lifts the card and registers it with the first OpponentMovesRoundEffect
 * subclass in roundEffects1. Once the counter goes negative, the action leaves
 * GameManager.pendingActions and queues CheckForMoveTriggeredLECAction at the front.
 */
using System.Collections.Generic;
using UnityEngine;

public class AINewCommSelect : MoWAction
{
    public CommunityCard selectedCard;
    public int score;

	public AINewCommSelect(CommunityCard _selectedCard, int _score){
        selectedCard = _selectedCard;
        score = _score;
        Debug.Log("Creada un aicommselect");
	}

    public override void CustomUpdate()
    {
        if(!inProcess){
            inProcess = true;
            AIPlayerNew.instance.counter = 150;
            CardManager.instance.TotalCardMovementsP2++;
            selectedCard.DisplSize = DisplaySize.iaDrag;
            MoWSoundManager.instance.PlayCardUpLightSound();

            // Assign Isaac's Registrar. Registrar must assign a card to the ally sideboard.
            OpponentMovesRoundEffect oMove = null;
            foreach (RoundEffectCard rEffect in RoundEffectManager.instance.roundEffects1)
            {
                if (rEffect.GetType().IsSubclassOf(typeof(OpponentMovesRoundEffect)))
                {
                    oMove = (OpponentMovesRoundEffect)rEffect;
                    break;
                }
            }

            // Cards whose startingPosition is allies are never registered.
            if (oMove != null && selectedCard.properties.startingPosition != StartingPosition.allies)
            {
                oMove.cardsMoved.Add(selectedCard);
            }


        }else{
            AIPlayerNew.instance.counter--;
            if(AIPlayerNew.instance.counter > 0){
                if(AIPlayerNew.instance.counter == 100){
                    selectedCard.speed = 0.2f;
                    // The target column is the startingPosition enum's integer value plus 3.
                    CardManager.instance.MoveCard(selectedCard.gameObject, (int)selectedCard.properties.startingPosition + 3);
                    MoWSoundManager.instance.PlayCardMove2Sound();
                }else if(AIPlayerNew.instance.counter == 40){
                    selectedCard.DisplSize = DisplaySize.normal;
                    MoWSoundManager.instance.PlayCardSitLightSound();
                }
            }else if(AIPlayerNew.instance.counter < 0){
                // Cleanup always uses GameManager.pendingActions, and it runs on the call after
                // the counter reaches 0.
                GameManager.instance.pendingActions.Remove(this);
                GameManager.instance.pendingActions.Insert(0, new CheckForMoveTriggeredLECAction());
            }
        }
    }
}
