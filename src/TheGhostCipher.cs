using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps are counted by stuffLeft from 6. It picks a card from rows 1–2, then one from rows 4–5,
/// and swaps their values. It then shuffles or kills in a column chosen by the value gap, and
/// finally kills the first shuffled card.
/// </summary>
public class TheGhostCipher : FactionCard
{
  //Private fields
  private int value1;
  private int value2;
  private CommunityCard card1;
  private CommunityCard card2;
  private List<CommunityCard> shuffledCards;
  private int stuffLeft = 6;

  //Constructor
  public TheGhostCipher()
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
      shuffledCards = new List<CommunityCard>();
    }
    //Normal action part
    else
    {
      if (actions.Count > 0)
      {
        if (actions[0].GetType() == typeof(CommSelectAction))
        {
          //First select one card
          if (CardManager.instance.selectedCard != null)
          {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.cardButtonOn = false;

            ((CommSelectAction)actions[0]).FinishSelection();

            // card1 is never cleared, so the first pick is always card1 and every later pick
            // overwrites card2.
            CommunityCard cardSelected = (CommunityCard)CardManager.instance.selectedCard;

            //Then, the first selected card is card1, second card2.
            if (card1 == null)
            {
              card1 = cardSelected;
              value1 = cardSelected.properties.value;
            }
            else
            {
              card2 = cardSelected;
              value2 = cardSelected.properties.value;
            }

            CardManager.instance.selectedCard = null;
          }
        }
        else if (actions[0].GetType() == typeof(CardShuffleAction))
        {
          //Store the cards shuffled at the end

          CardShuffleAction shuffleAction = (CardShuffleAction)actions[0];
          // The list is copied only on the tick where processTicks equals 245. If that tick is
          // never seen, shuffledCards stays empty and the final kill is skipped.
          if (shuffleAction.inProcess && shuffleAction.processTicks == 245)
          {
            shuffledCards = new List<CommunityCard>(shuffleAction.cardList);
          }
        }

        if (actions.Count > 0)
        {
          actions[0].CustomUpdate();
        }
      }
      else
      {
        //First select one card from the second row
        if (stuffLeft == 6)
        {
          stuffLeft--;

          List<CommunityCard> secondColumnCards = new List<CommunityCard>();


          // Cards already picked are excluded, so the two picks are always different cards. With
          // no candidate the card finishes at once, skipping the value swap.
          for (int i = 1; i < 3; i++)
          {
            foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
            {
              CommunityCard card = cardGO.GetComponent<CommunityCard>();
              if (!card.statusManager.allyProtected && card1 != card && card2 != card)
              {
                secondColumnCards.Add(card);
              }
            }
          }

          //Make the select action
          if (secondColumnCards.Count > 0) actions.Add(new CommSelectAction(secondColumnCards, "SWAP VALUE", false));
          else FinishAllCardActions();
        }
        //Then, select one from the fourth
        else if (stuffLeft == 5)
        {
          stuffLeft--;
          List<CommunityCard> fourthColumnCards = new List<CommunityCard>();

          for (int i = 4; i < 6; i++)
          {
            foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
            {
              CommunityCard card = cardGO.GetComponent<CommunityCard>();
              if (!card.statusManager.allyProtected && card1 != card && card2 != card)
              {
                fourthColumnCards.Add(card);
              }
            }
          }

          //Make the select action
          if (fourthColumnCards.Count > 0) actions.Add(new CommSelectAction(fourthColumnCards, "SWAP VALUE", false));
          else FinishAllCardActions();
        }
        //Then change the second value to the first
        else if (stuffLeft == 4)
        {
          stuffLeft--;
          // value1 and value2 were stored at selection time, so the second write below still uses
          // card1's original value.
          actions.Add(new CommValueChangeRequest(card2, this, value1));
        }
        //Then change the first value to the second
        else if (stuffLeft == 3)
        {
          stuffLeft--;
          actions.Add(new CommValueChangeRequest(card1, this, value2));
        }
        //Then, check if the previous difference was 10 or more
        else if (stuffLeft == 2)
        {
          stuffLeft--;

          //The difference is absolute value
          int difference = Mathf.Abs(value1 - value2);
          //By default, shuffle in the fourth column
          int shufflingColumn = 4;

          //if it was 10 or more, the shuffling goes on the second column
          if (difference >= 10)
          {
            // Example: values 3 and 15 differ by 12, so column 2 is shuffled. Values 8 and 12
            // differ by 4, so column 4 is shuffled.
            shufflingColumn = 2;
          }

          //Then, request a shuffle of all the cards in the given column.
          List<string> cardsInColumn = new List<string>();

          foreach (GameObject cardInColumn in CardManager.instance.cardsOnBoard[shufflingColumn])
          {
            CommunityCard card = cardInColumn.GetComponent<CommunityCard>();
            if (!card.statusManager.allyProtected)
            {
              cardsInColumn.Add(card.cardID);
            }
          }


          // With exactly one free card it is killed directly, and the extra decrement skips the
          // final kill step. With no free cards the extra decrement skips that step as well.
          if (cardsInColumn.Count > 1)
          {
            actions.Add(new CardShuffleRequest(cardsInColumn, shufflingColumn));
          }
          //But if only one card is in the given column, just kill.
          else if (cardsInColumn.Count == 1)
          {
            stuffLeft--;
            actions.Add(new CardKillRequest(cardsInColumn[0]));
          }
          else
          {
            stuffLeft--;
          }
        }
        //Then, kill the first card of the shuffled cards.
        else if (stuffLeft == 1)
        {
          stuffLeft--;
          if (shuffledCards.Count > 0)
          {
            actions.Add(new CardKillRequest(shuffledCards[0].cardID));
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
