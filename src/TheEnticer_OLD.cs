using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs four draws of three cards each, timed by this card rather than by the draw action.
/// </summary>
public class TheEnticer_OLD : FactionCard
{
  [HideInInspector]
  public int counter;
  private bool alreadySelectedCard;
  private int cardsToDraw = 4;

  public override void CustomUpdate()
  {
    if (cardsToDraw > 0 && actions.Count == 0)
    {
      if (!inProcess)
      {
        inProcess = true;

        actions.Add(new CommDrawRequestAction(3, "null"));
        // The action's own tick count is copied here. This card, not the action, removes the
        // action once counter reaches zero.
        counter = actions[0].processTicks;
        Debug.Log(counter);

        cardsToDraw--;
      }
    }
    else
    {
      if (actions.Count > 0)
      {
        if (actions[0].GetType() == typeof(CommDrawRequestAction))
        {
          if (actions.Count > 0 && ((CommDrawRequestAction)actions[0]).cardDraw != null && !alreadySelectedCard)
          {
            Debug.Log("CHEQUEANDO CARTA ROBADA");
            // Each drawn card with faction draws goes to position 1. alreadySelectedCard limits
            // this to once per draw.
            if (((CommDrawRequestAction)actions[0]).cardDraw.properties.factionDraws > 0)
            {

              CardManager.instance.MoveCard(((CommDrawRequestAction)actions[0]).cardDraw.gameObject, 1);
            }
            alreadySelectedCard = true;

          }

          counter--;
          if (counter == 0)
          {
            actions.Remove(actions[0]);
            // Clearing inProcess lets the first branch queue the next draw.
            inProcess = false;
            alreadySelectedCard = false;
            if (cardsToDraw == 0)
            {
              Debug.Log("REMOVIDA ACCION");
              // After the fourth draw the card takes itself off the pending list.
              FactionManager.instance.pendingFactionCards.Remove(this);
            }
          }
          if (actions.Count > 0)
          {
            actions[0].CustomUpdate();
          }
        }
      }
    }
  }
}
