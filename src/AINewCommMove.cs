/*
 * Animates one AI community-card move of movement columns from the card's current position, timed
 * by the counter on AIPlayerNew.instance. The first call registers the card with the first
 * OpponentMovesRoundEffect subclass in roundEffects1 unless the destination is 0 or 6, counts the
 * move and lifts the card. At 100 the card moves, at 40 it is set down, and below 0 the action
 * removes itself from the list its origin points to.
 */
using System.Collections.Generic;
using UnityEngine;

public class AINewCommMove : MoWAction
{

    public CommunityCard selectedCard;
    public int score;
    public int movement;

    public AINewCommMove(CommunityCard _selectedCard, int _score, int _movement){
        selectedCard = _selectedCard;
        score = _score;
        movement = _movement;
	}

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // Assign Isaac's Registrar. Registrar must assign a card to the ally sideboard.
            int selectedCardPosition = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);

            OpponentMovesRoundEffect oMove = null;
            // IsSubclassOf does not match an effect whose type is exactly
            // OpponentMovesRoundEffect; only derived types match, and the first one found is used.
            foreach (RoundEffectCard rEffect in RoundEffectManager.instance.roundEffects1)
            {
                if (rEffect.GetType().IsSubclassOf(typeof(OpponentMovesRoundEffect)))
                {
                    oMove = (OpponentMovesRoundEffect)rEffect;
                    break;
                }
            }

            // The destination is the current position plus movement: from 2 with movement -2 the
            // card lands on 0 and is not registered.
            if (oMove != null 
                && selectedCardPosition + movement != 0
                && selectedCardPosition + movement != 6)
            {
                oMove.cardsMoved.Add(selectedCard);
            }

            CardManager.instance.TotalCardMovementsP2++;
            // The counter is a field on AIPlayerNew.instance, so it is shared with anything else
            // that sets it.
            AIPlayerNew.instance.counter = 150;
            selectedCard.DisplSize = DisplaySize.iaDrag;
            MoWSoundManager.instance.PlayCardUpLightSound();
        }
        else
        {
            AIPlayerNew.instance.counter--;
            if (AIPlayerNew.instance.counter > 0)
            {
                if (AIPlayerNew.instance.counter == 100)
                {
                    // The position is read again here rather than reused from setup.
                    int selectedCardPosition = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);
                    selectedCard.speed = 0.2f;
                    CardManager.instance.MoveCard(selectedCard.gameObject, selectedCardPosition + movement);
                    MoWSoundManager.instance.PlayCardMove2Sound();
                }
                else if (AIPlayerNew.instance.counter == 40)
                {
                    selectedCard.DisplSize = DisplaySize.normal;
                    MoWSoundManager.instance.PlayCardSitLightSound();
                }
            }
            else if (AIPlayerNew.instance.counter < 0)
            {
                Debug.Log("Remover CommMove");
                AssignOrigin();
                // A counter of exactly 0 does nothing, so cleanup runs on the next call. Only the
                // gameManager and factionCard origins remove the action.
                if (origin == ActionOrigins.gameManager)
                {
                    GameManager.instance.pendingActions.Remove(this);
                }
                else if (origin == ActionOrigins.factionCard)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                    GameManager.instance.pendingActions.Insert(0, new CheckForMoveTriggeredLECAction());
                }
            }
        }
    }
}
