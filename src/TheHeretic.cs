using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does up to three swaps, each taking four idle updates. It picks a brown from rows 1–2, picks a
/// target from rows 3–5, queues the swap, then counts the swap. Candidate lists are built once on
/// activation and leave out frozen and ally-protected cards.
/// </summary>
public class TheHeretic : FactionCard
{
  //Private fields
  private CommunityCard cardSelected1;
  private CommunityCard cardSelected2;
  private List<CommunityCard> possibleBrowns;
  private List<CommunityCard> possibleSwaps;
  private int swapsLeft = 3;
  private int stepsLeft = 3;

  //Constructor
  public TheHeretic()
  {

  }

  //Custon update
  public override void CustomUpdate()
  {
    //Activation part
    if (!inProcess)
    {
      CardManager.instance.DisableAllCardParticles();
      CardManager.instance.selectedCard = null;
      inProcess = true;

      //Computes the possible browns
      possibleBrowns = new List<CommunityCard>();

      for (int i = 1; i < 3; i++)
      {
        foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
        {
          CommunityCard card = cardGO.GetComponent<CommunityCard>();
          if (!card.statusManager.frozen && !card.statusManager.allyProtected && card.properties.cardColor == CardColors.brown)
          {
            possibleBrowns.Add(card);
          }
        }
      }

      //Computes the possible swaps
      possibleSwaps = new List<CommunityCard>();

      for (int i = 3; i < 6; i++)
      {
        foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
        {
          CommunityCard card = cardGO.GetComponent<CommunityCard>();
          if (!card.statusManager.frozen && !card.statusManager.allyProtected)
          {
            possibleSwaps.Add(card);
          }
        }
      }
    }
    //Normal action part
    else
    {
      if (actions.Count > 0)
      {
        if (actions.Count > 0)
        {
          if (CardManager.instance.selectedCard != null)
          {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.cardButtonOn = false;

            // Any selected card is taken as the answer to a CommSelectAction at the front. No
            // other action type may be first while a card is selected.
            CommSelectAction selectAction = (CommSelectAction)actions[0];
            selectAction.FinishSelection();

            // The first pick is the brown and the second is the swap target.
            if (cardSelected1 == null)
            {
              cardSelected1 = (CommunityCard)CardManager.instance.selectedCard;
            }
            else
            {
              cardSelected2 = (CommunityCard)CardManager.instance.selectedCard;
            }



            CardManager.instance.selectedCard = null;
          }

          if (actions.Count > 0)
          {
            actions[0].CustomUpdate();
          }
        }
      }
      else
      {
        CardManager.instance.DisableAllCardParticles();

        if (swapsLeft > 0)
        {
          //We should select a brown from the possible browns, and then we should select a card to swap it from the possible swaps
          if (stepsLeft == 3)
          {
            //First, Remove the cards that where already swapped from the possible lists
            RemoveSwappedFromLists();

            //Then, select the first brown
            if (possibleBrowns.Count > 0 && possibleSwaps.Count > 0 && !skippedAction)
            {
              // Cards that crossed sides in an earlier swap were dropped just above. The round is
              // offered only while both lists still hold a card.
              actions.Add(new CommSelectAction(possibleBrowns, "SWAP", true));
            }
            //Do nothing if there is no browns
            else
            {
              // Nothing in this class clears skippedAction. Once it is set, every remaining round
              // only counts its steps down.
              skippedAction = true;
            }
            stepsLeft--;
          }
          else if (stepsLeft == 2)
          {
            //Then, select the second card if there is a one brown minimum
            if (!skippedAction)
            {
              actions.Add(new CommSelectAction(possibleSwaps, "SWAP", false));
            }
            stepsLeft--;
          }
          else if (stepsLeft == 1)
          {
            if (!skippedAction)
            {
              //Then, swap the cards
              actions.Add(new SwapCommCardsRequest(cardSelected1, cardSelected2));
              // Cleared right after queuing, so the next round's first pick lands in cardSelected1
              // again.
              cardSelected1 = null;
              cardSelected2 = null;
            }
            stepsLeft--;
          }
          else if (stepsLeft == 0)
          {
            swapsLeft--;
            stepsLeft = 3;
          }
        }
        else
        {
          FinishAllCardActions();
        }
      }
    }
  }

  /// <summary>
  /// Drops browns now past position 2 and targets now below position 3. Removal goes through a
  /// second list because removing from a List&lt;T&gt; inside its own foreach throws.
  /// </summary>
  private void RemoveSwappedFromLists()
  {
    List<CommunityCard> toRemove = new List<CommunityCard>();

    foreach (CommunityCard card in possibleBrowns)
    {
      if (CardManager.instance.FindCurrentPosition(card) > 2)
      {
        toRemove.Add(card);
      }
    }

    foreach (CommunityCard card in toRemove)
    {
      possibleBrowns.Remove(card);
    }

    toRemove.Clear();

    foreach (CommunityCard card in possibleSwaps)
    {
      if (CardManager.instance.FindCurrentPosition(card) < 3)
      {
        toRemove.Add(card);
      }
    }

    foreach (CommunityCard card in toRemove)
    {
      possibleSwaps.Remove(card);
    }
  }
}
