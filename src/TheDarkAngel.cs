using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Runs as a step machine: each call with no pending action queues the next step. Every step checks
/// the three cards taken from the deck top on activation by where they sit on the board now.
/// </summary>
public class TheDarkAngel : FactionCard
{
  private List<CommunityCard> drawnCards;
  /// <summary>
  /// Counts down through the steps. 7, 6 and 5 each queue a draw, and 4, 3 and 2 each queue a drag.
  /// 1 builds the kill choice and 0 finishes.
  /// </summary>
  private int actionsLeft = 7;
  //The color to kill
  private CardColors colorToKill = CardColors.none;

  //The dark angel get three cards, sets them to the original position, and kills all the cards of that color.


  public override void CustomUpdate()
  {
    if (!inProcess)
    {
      CardManager.instance.DisableAllCardParticles();
      CardManager.instance.selectedCard = null;
      inProcess = true;

      drawnCards = new List<CommunityCard>();
      //Agregamos las primeras tres cartas

      for (int i = 0; i < 3; i++)
      {
        // The deck is indexed without a count check, so it must hold at least three cards when
        // this card activates.
        CommunityCard cardInList = CardManager.instance.deckCards[i].GetComponent<CommunityCard>();
        drawnCards.Add(cardInList);
      }
    }
    else
    {
      if (actions.Count > 0)
      {
        if (actions[0].GetType() == typeof(CommSelectAction))
        {
          if (CardManager.instance.selectedCard != null)
          {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.cardButtonOn = false;

            ((CommSelectAction)actions[0]).FinishSelection();

            // This is queued behind the selection, so the kill runs only after the select action
            // leaves the front.
            actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

            CardManager.instance.selectedCard = null;
          }
        }
        actions[0].CustomUpdate();
      }
      else
      {
        if (actionsLeft > 4)
        {
          actionsLeft--;
          actions.Add(new CommDrawRequestAction(true, true, "null"));
        }
        else
        {
          if (actionsLeft > 1)
          {
            actionsLeft--;
            bool trapPriority = false;
            bool reversePriority = false;
            bool dealPriority = false;
            List<CommunityCard> cardsToAdd = new List<CommunityCard>();
            //Si las cartas robadas no estan en sus lugares originales se van a las listas correspondientes
            foreach (CommunityCard card in drawnCards)
            {
              int position = CardManager.instance.FindCurrentPosition(card);

              // Positions 0 and 6 share one flag, and so do 2 and 4. A drawn card on either spot
              // of a pair closes both spots as targets below.
              if (position == 0 || position == 6)
              {
                trapPriority = true;
              }
              else if (position == 2 || position == 4)
              {
                reversePriority = true;
              }
              else if (position == 3)
              {
                dealPriority = true;
                // Only the first drawn card found at position 3 fixes the colour. Cards found
                // there in later passes are ignored.
                if (colorToKill == CardColors.none)
                {
                  colorToKill = card.properties.cardColor;
                }
              }
              else if (position == 7)
              {
                Debug.Log("Se agrego la carta " + card.properties.cardName + " a los possible drags");
                // Only drawn cards at position 7 are offered for dragging.
                cardsToAdd.Add(card);
              }

            }
            //Agregamos las acciones para los respectivos movimientos

            List<int> possibleMovements = new List<int>();

            if (!dealPriority)
            {
              possibleMovements.Add(3);
              Debug.Log("Se agrego la posicion 3 a los possible movimientos");
            }
            if (!reversePriority)
            {
              possibleMovements.Add(4);
              possibleMovements.Add(2);
              Debug.Log("Se agrego la posicion 4 y 2 a los possible movimientos");
            }
            if (!trapPriority)
            {
              possibleMovements.Add(0);
              possibleMovements.Add(6);
              Debug.Log("Se agrego la posicion 0 y 3 a los possible movimientos");
            }

            int[] possibleMovementsArray = new int[possibleMovements.Count];

            for (int i = 0; i < possibleMovements.Count; i++)
            {
              possibleMovementsArray[i] = possibleMovements[i];
            }

            actions.Add(new CommDragConsequence(cardsToAdd, possibleMovementsArray, false));
          }
          else
          {
            if (actionsLeft > 0)
            {
              actionsLeft--;
              //Buscamos el color a matar si aun no ha sido definido
              if (colorToKill == CardColors.none)
              {
                // Used only if no drawn card reached position 3 during the drags. The last one now
                // at 3 sets the colour. If none is there, the filter below compares against none.
                foreach (CommunityCard card in drawnCards)
                {
                  if (CardManager.instance.FindCurrentPosition(card) == 3)
                  {
                    colorToKill = card.properties.cardColor;
                  }
                }
              }
              //Buscamos las cartas a eliminar.

              List<CommunityCard> cardsToKill = new List<CommunityCard>();


              // Only rows 4 and 5 are searched. Drawn cards and ally-protected cards are never
              // killed.
              for (int i = 4; i < 6; i++)
              {
                foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
                {
                  CommunityCard card = cardGO.GetComponent<CommunityCard>();
                  if (!card.statusManager.allyProtected && card.properties.cardColor == colorToKill && !drawnCards.Contains(card))
                  {
                    cardsToKill.Add(card);
                  }
                }
              }

              // With no match nothing is queued, and the next update finishes the card.
              if (cardsToKill.Count > 0)
              {
                actions.Add(new CommSelectAction(cardsToKill, "KILL", false));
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
  }


}
