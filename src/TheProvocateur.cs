using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Revives a chosen card to position 2, then revives one more card sharing its colour or value to
/// position 1.
/// </summary>
public class TheProvocateur : FactionCard
{
  //Private fields
  private CommunityCard revivedCard;
  private int actionsLeft = 1;

  //Constructor
  public TheProvocateur()
  {

  }

  //Custom update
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
        if (actions[0].GetType() == typeof(CommReviveSelect))
        {
          CommReviveSelect reviveSelect = (CommReviveSelect)actions[0];
          // Once the player has chosen, the revive request is queued behind the selection so it
          // runs after the select action leaves.
          if (reviveSelect.revivedCard != null)
          {
            reviveSelect.FinishSelection();

            actions.Add(new CardReviveRequest(reviveSelect.revivedCard, 2));
            revivedCard = reviveSelect.revivedCard;
          }

        }

        actions[0].CustomUpdate();
      }
      else
      {
        //First, revive the card
        if (actionsLeft > 0)
        {
          actionsLeft--;

          actions.Add(new CommReviveSelect("REVIVE"));

        }
        //Then, if a card as revived, revive the card that has the same color or value
        else if (revivedCard != null)
        {
          // Runs only after a card was chosen. revivedCard is cleared below whether or not a match
          // is found, so this bonus revive is tried once. If nothing was chosen, the card finishes
          // straight away.
          List<CommunityCard> possibleRevives = new List<CommunityCard>();

          //We look if there is a card with said condicion
          foreach (GameObject cardGO in CardManager.instance.afterlifeCards)
          {
            CommunityCard card = cardGO.GetComponent<CommunityCard>();
            // Matches on colour or value alone, and the first match in afterlifeCards order is
            // taken.
            if (card.properties.cardColor == revivedCard.properties.cardColor || card.properties.value == revivedCard.properties.value)
            {
              possibleRevives.Add(card);
            }
          }

          //And we revive it.
          if (possibleRevives.Count > 0)
          {
            actions.Add(new CardReviveRequest(possibleRevives[0], 1));
            revivedCard = null;
          }
          else
          {
            revivedCard = null;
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
