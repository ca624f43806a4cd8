using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TheRecruiter : FactionCard
{
  /// <summary>
  /// One entry per colour. Both the player path and the AI path walk this array in order.
  /// </summary>
  public CardColors[] colorsToMove;

  private int commDraw = 0;
  private int valueToAdd = 0;
  int tempScore = 0;
  private int processTicks;
  private int nextColor;

  // The person's side: a card of each colour, from the rows the AI side looks in, moved two rows toward the local side.
  public override void CustomUpdate()
  {
    if (!inProcess)
    {
      inProcess = true;
      nextColor = 0;
    }
    else if (actions.Count > 0)
    {
      actions[0].CustomUpdate();
    }
    else
    {
      CardManager.instance.DisableAllCardParticles();

      if (nextColor < colorsToMove.Length)
      {
        // One colour is handled per idle update. A colour with no cards queues nothing and moves
        // on.
        List<CommunityCard> cards = CardManager.instance.GetCardsFromColor(colorsToMove[nextColor], null);

        if (cards.Count > 0)
        {
          actions.Add(new CommDragConsequence(cards, 2, false, true, false));
        }

        nextColor++;
      }
      else
      {
        FinishAllCardActions();
      }
    }
  }

  /// <summary>
  /// On activation, plans every move and draw into AIActions. It then plays them one per update
  /// until the list is empty.
  /// </summary>
  public override void CustomAIUpdate()
  { 
    if (!inProcess)
    {
      inProcess = true;
      commDraw = 0;
      valueToAdd = 0;
      tempScore = 0;

      for (int i = 0; i < colorsToMove.Length; i++)
      {
        CardColors currentColor = colorsToMove[i];
        CommunityCard card = null;

        // Tries (1, 2) and then (3, 3), requiring a positive value. Only after both fail does it
        // try (1, 5), accepting any value.
        card = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 2, currentColor);

        if (card != null && card.properties.value > 0)
        {
          int position = CardManager.instance.GetCardPosition(card.gameObject);
          valueToAdd = AIPlayer.instance.CalculateMoveDifferenceValue(position, position + 2, card.properties.value);

          if (card.properties.communityDraws > 0 && position == 3)
          {
            commDraw += card.properties.communityDraws;
          }

          // The last argument is the distance actually moved after capping the target at 6. From
          // position 5 that is 1, and from position 3 it is 2.
          AIActions.Add(new AICommMove(card, valueToAdd, Mathf.Clamp(position + 2, 0, 6) - position));
          tempScore += valueToAdd;
        }
        else
        {
          card = CardManager.instance.GetMostValueCardFromColorInRangeMove(3, 3, currentColor);

          if (card != null && card.properties.value > 0)
          {
            int position = CardManager.instance.GetCardPosition(card.gameObject);
            valueToAdd = AIPlayer.instance.CalculateMoveDifferenceValue(position, position + 2, card.properties.value);

            if (card.properties.value > 0 && position == 3)
            {
              commDraw += card.properties.communityDraws;
            }

            AIActions.Add(new AICommMove(card, valueToAdd, Mathf.Clamp(position + 2, 0, 6) - position));
            tempScore += valueToAdd;
          }
          else
          {
            card = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 5, currentColor);

            if (card != null)
            {
              int position = CardManager.instance.GetCardPosition(card.gameObject);
              valueToAdd = AIPlayer.instance.CalculateMoveDifferenceValue(position, position + 2, card.properties.value);

              if (card.properties.value > 0 && position == 3)
              {
                commDraw += card.properties.communityDraws;
              }

              AIActions.Add(new AICommMove(card, valueToAdd, Mathf.Clamp(position + 2, 0, 6) - position));
              tempScore += valueToAdd;
            }
          }
        }
      }

      // Queues one draw action per community draw counted above. Each lasts 75 ticks, timed by
      // this card.
      for (int i = 0; i < commDraw; i++)
      {
        AIActions.Add(new AICommDrawAction());
        processTicks = 75;
      }
    }

    else if (AIActions.Count > 0 && AIActions[0].GetType() == typeof(AICommDrawAction))
    {
      processTicks--;
      if (processTicks == 0)
      {
        AIActions.Remove(AIActions[0]);
        processTicks = 75;
      }
    }

    // This block is not in an else, so the first planned action already updates on the activation
    // call.
    if (AIActions.Count > 0)
    {
      AIActions[0].CustomUpdate();
      AIActions[0].CustomFixedUpdate();
    }
    else
    {

      // Assumes this card's plan is at the front of both AI lists, and both must be non-empty
      // here.
      AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);
      AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);
      AIAction.CheckIfTurnEnded();
    }
  }

  /// <summary>
  /// Scores with range (1, 3) and then (1, 5). commDraw is added to here but never enters the
  /// score, and only CustomAIUpdate resets it.
  /// </summary>
  public override void ReturnValue()
  {
    int score = 0;
    for (int i = 0; i < colorsToMove.Length; i++)
    {
      valueToAdd = 0;
      CardColors currentColor = colorsToMove[i];

      CommunityCard card = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 3, currentColor);

      if (card != null)
      {
        int position = CardManager.instance.GetCardPosition(card.gameObject);
        valueToAdd = AIPlayer.instance.CalculateMoveDifferenceValue(position, position + 2, card.properties.value);

        if (card.properties.communityDraws > 0 && position == 3)
        {
          commDraw += card.properties.communityDraws;
        }
      }
      else
      {
        card = CardManager.instance.GetMostValueCardFromColorInRangeMove(1, 5, currentColor);

        if (card != null)
        {
          int position = CardManager.instance.GetCardPosition(card.gameObject);
          valueToAdd = AIPlayer.instance.CalculateMoveDifferenceValue(position, position + 2, card.properties.value);

          if (card.properties.value > 0 && position == 3)
          {
            commDraw += card.properties.communityDraws;
          }
        }
      }

      score += valueToAdd;
    }

    // Strictly greater, so a tie keeps the earlier card.
    if (score > AIPlayer.instance.bestFactionValue)
    {
      AIPlayer.instance.bestFactionCard = this;
      AIPlayer.instance.bestFactionValue = score;
    }
  }
}
