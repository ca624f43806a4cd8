using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// A single step that pools the free cards of rows 2 and 4 and deals them evenly between those two
/// rows.
/// </summary>
public class TheMessenger : FactionCard
{
  //Private fields
  private int stuffLeft = 1;

  //Constructor
  public TheMessenger()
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
        actions[0].CustomUpdate();
      }
      else
      {
        //First, deal the free cards of the second and the fourth evenly between them
        if (stuffLeft > 0)
        {
          stuffLeft--;
          List<CommunityCard> cardsToSelect = new List<CommunityCard>();

          foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[2])
          {
            CommunityCard card = cardGO.GetComponent<CommunityCard>();
            // Frozen and ally-protected cards stay where they are and are left out of the deal.
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              cardsToSelect.Add(card);
            }
          }
          foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[4])
          {
            CommunityCard card = cardGO.GetComponent<CommunityCard>();
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              cardsToSelect.Add(card);
            }
          }
          // With no free cards nothing is queued, and the next update finishes the card.
          if (cardsToSelect.Count > 0)
          {
            actions.Add(new EvenDealShuffleRequest(cardsToSelect, 2, 4));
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
