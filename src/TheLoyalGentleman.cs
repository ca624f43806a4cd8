using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// actionsLeft starts at 3, and the row-4 branch runs while it is above 1. The free row-4 cards are
/// therefore offered for dragging to 1 twice before the row-3 step.
/// </summary>
public class TheLoyalGentleman : FactionCard
{
  //Private fields
  private int actionsLeft = 3;

  //Constructor.
  public TheLoyalGentleman()
  {

  }

  //Custom update.
  public override void CustomUpdate()
  {
    //Activation part
    if (!inProcess)
    {
      CardManager.instance.DisableAllCardParticles();
      CardManager.instance.selectedCard = null;

      inProcess = true;
    }
    //Normal actions part
    else
    {
      if (actions.Count > 0)
      {
        actions[0].CustomUpdate();
      }
      else
      {
        //The card should first move the free cards of the fourth.
        if (actionsLeft > 1)
        {
          actionsLeft--;

          List<CommunityCard> cardsToMove = new List<CommunityCard>();

          foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[4])
          {
            CommunityCard card = cardGO.GetComponent<CommunityCard>();
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              cardsToMove.Add(card);
            }
          }

          // Without free cards nothing is queued, but the step still counts down.
          if (cardsToMove.Count > 0)
          {
            //Action to move the cards
            int[] movements = new int[] { 1 };
            actions.Add(new CommDragConsequence(cardsToMove, movements, false));
          }

        }
        //Then, move the highest value cards of the third
        else if (actionsLeft == 1)
        {
          actionsLeft--;
          // Starts below any expected card value, so the first free card always sets the maximum.
          int highValue = -1250;
          List<CommunityCard> cardsToSelectFrom = new List<CommunityCard>();

          //Get the cards with the highest value.
          foreach (GameObject childGO in CardManager.instance.cardsOnBoard[3])
          {
            CommunityCard card = childGO.GetComponent<CommunityCard>();
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              // Ties are all kept, and a higher value clears the list. Values 5, 8 and 8 leave
              // both eights to choose from.
              if (card.properties.value > highValue)
              {
                cardsToSelectFrom.Clear();
                cardsToSelectFrom.Add(card);
                highValue = card.properties.value;
              }
              else if (card.properties.value == highValue)
              {
                cardsToSelectFrom.Add(card);
                highValue = card.properties.value;
              }
            }
          }

          //Do an action to move them.
          if (cardsToSelectFrom.Count > 0)
          {
            int[] movements = new int[] { 4 };
            actions.Add(new CommDragConsequence(cardsToSelectFrom, movements, false));
          }

        }
        else
        {
          FinishAllCardActions();
        }
      }
    }
  }
}
