using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A round effect counted down by stuffLeft from 7. It empties row 5 into row 4 and shuffles row 4.
/// It drags up to two of those cards to 1 and protects those that left. Finally it registers for
/// removal at the owner's next turn.
/// </summary>
public class TheScarecrow : RoundEffectCard
{
  //Private fields
  private List<CommunityCard> shuffledCards;
  private List<CommunityCard> cardsToDrag;
  int stuffLeft = 7;

  //Constructor
  public TheScarecrow()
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
      shuffledCards = null;
    }
    //Normal actions
    else
    {
      if (actions.Count > 0)
      {
        //Remember the cards shuffled
        if (actions[0].GetType() == typeof(CardShuffleAction))
        {

          CardShuffleAction shuffleAction = (CardShuffleAction)actions[0];
          // Captured only on the tick where processTicks equals 245. If that tick is missed,
          // shuffledCards stays null.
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
        //First, drag the free cards of column 5, until none are left there
        if (stuffLeft == 7)
        {
          // This step does not count down while free cards remain in row 5, so it repeats the drag
          // until none are left.
          List<CommunityCard> cardsToSelectFrom = new List<CommunityCard>();

          foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[5])
          {
            CommunityCard card = cardGO.GetComponent<CommunityCard>();
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              cardsToSelectFrom.Add(card);
            }
          }

          if (cardsToSelectFrom.Count > 0)
          {
            int[] movements = new int[] { 4 };
            actions.Add(new CommDragConsequence(cardsToSelectFrom, movements, false));
          }
          else
          {
            stuffLeft--;
          }
        }
        //if we have 3 or more, shuffle in the fourth column, else remember them.
        else if (stuffLeft == 6)
        {
          stuffLeft--;

          List<string> cardsInColumn = new List<string>();

          foreach (GameObject cardInColumn in CardManager.instance.cardsOnBoard[4])
          {
            CommunityCard card = cardInColumn.GetComponent<CommunityCard>();
            //Add only non protected cards
            if (!card.statusManager.allyProtected && !card.statusManager.frozen)
            {
              cardsInColumn.Add(card.cardID);
            }
          }

          // With fewer than three free cards no shuffle runs, and the cards are kept in board
          // order.
          if (cardsInColumn.Count > 2)
          {

            actions.Add(new CardShuffleRequest(cardsInColumn, 4));
          }
          else
          {
            shuffledCards = new List<CommunityCard>();

            foreach (string cardID in cardsInColumn)
            {
              shuffledCards.Add(CardManager.instance.GetCommunityCardFromID(cardID));
            }

          }
        }
        //Second and third, look at the two cards, and see if they are in the fourth, if they aren't, drag them to the fourth
        else if (stuffLeft == 5)
        {
          stuffLeft--;
          Debug.Log("Quedaban 2");
          cardsToDrag = new List<CommunityCard>();

          // shuffledCards is null until step 6 or the shuffle capture sets it, so this step
          // depends on one of them having run.
          if (shuffledCards.Count > 1)
          {
            for (int i = 0; i < 2; i++)
            {
              cardsToDrag.Add(shuffledCards[i]);
            }
          }
          else if (shuffledCards.Count > 0)
          {
            cardsToDrag.Add(shuffledCards[0]);
          }

          // The drag is queued even when cardsToDrag is empty.
          int[] movements = new int[] { 1 };
          actions.Add(new CommDragConsequence(cardsToDrag, movements, false));
        }
        else if (stuffLeft == 4)
        {
          stuffLeft--;

          // Protects only the first card that left row 4 and removes it from cardsToDrag. The
          // break keeps the index valid after RemoveAt.
          for (int i = 0; i < cardsToDrag.Count; i++)
          {
            if (CardManager.instance.FindCurrentPosition(cardsToDrag[i]) != 4)
            {
              actions.Add(new CommProtectRequest(cardsToDrag[i], this));

              cardsToDrag.RemoveAt(i);
              break;
            }
          }

        }
        else if (stuffLeft == 3)
        {
          stuffLeft--;

          Debug.Log("Quedaba 1");
          // Needs two or more remembered cards. It keeps those still in row 4 and drags the first
          // of them to 1, so cardsToDrag then holds only that card.
          if (shuffledCards.Count > 1)
          {
            cardsToDrag = new List<CommunityCard>();

            List<CommunityCard> listToRemove = new List<CommunityCard>();

            foreach (CommunityCard card in shuffledCards)
            {
              if (CardManager.instance.FindCurrentPosition(card) != 4)
              {
                listToRemove.Add(card);
              }
            }

            foreach (CommunityCard card in listToRemove)
            {
              shuffledCards.Remove(card);
            }

            if (shuffledCards.Count > 0)
            {

              for (int i = 0; i < 1; i++)
              {
                cardsToDrag.Add(shuffledCards[i]);
              }

              int[] movements = new int[] { 1 };
              actions.Add(new CommDragConsequence(cardsToDrag, movements, false));
            }
          }
        }
        //If there is only one card, just protect it immediatelly. if there is more than 1, check if it was successfull to drag it "PROTECT" (Next rounds)
        else if (stuffLeft == 2)
        {
          stuffLeft--;

          // Skips a card whose ally protection is already set.
          if (cardsToDrag.Count == 1 && !cardsToDrag[0].statusManager.allyProtected)
          {
            actions.Add(new CommProtectRequest(cardsToDrag[0], this));
          }
        }
        //Finally, add this to the list of effects to remove next round, and then finish the action
        else if (stuffLeft == 1)
        {
          stuffLeft--;
          actions.Add(new AddRoundEffectRequest(this));
        }
        else
        {
          FinishAllCardActions();
        }
      }
    }
  }


  //Overriden funcions

  public override void OnOwnerStartTurn()
  {
    //Remove the protection status added by this ability, in all the cards.
    for (int i = 0; i < 7; i++)
    {
      // Scans positions 0 to 6. It removes only ProtectedStatus entries of that exact type that
      // this card created.
      foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
      {
        CommunityCard card = cardGO.GetComponent<CommunityCard>();
        CommCardStatusManager cardStatusManager = cardGO.GetComponent<CommCardStatusManager>();

        // Entries are collected first because removing from statusList inside its own foreach
        // throws.
        List<CommCardStatus> toRemove = new List<CommCardStatus>();

        foreach (CommCardStatus cardStatus in cardStatusManager.statusList)
        {
          if (cardStatus.fatherCard == this && cardStatus.GetType() == typeof(ProtectedStatus))
          {
            toRemove.Add(cardStatus);
          }
        }

        foreach (CommCardStatus cardStatus in toRemove)
        {
          cardStatusManager.statusList.Remove(cardStatus);
        }
      }
    }

    // Queues itself for removal from whichever of the two round-effect lists holds it.
    if (RoundEffectManager.instance.roundEffects1.Contains(this))
    {
      RoundEffectManager.instance.removeList.Add(this);
    }
    else if (RoundEffectManager.instance.roundEffects2.Contains(this))
    {
      RoundEffectManager.instance.removeList.Add(this);
    }
  }
}
