using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs four draw rounds, queuing one each time the action list is empty.
/// </summary>
public class TheEnticer : FactionCard
{
  [HideInInspector]
  public int counter;
  private bool alreadySelectedCard;
  private int cardsLeft = 4;

  public override void CustomUpdate()
  {
    if (!inProcess)
    {
      CardManager.instance.DisableAllCardParticles();
      CardManager.instance.selectedCard = null;
      inProcess = true;
    }
    else
    {
      if (actions.Count > 0)
      {
        actions[0].CustomUpdate();
      }
      else
      {
        if (cardsLeft > 0)
        {
          cardsLeft--;
          int drawNumber = 3;
          // Reads the card now on top of the deck, so the deck must not be empty. If that card has
          // faction draws, only one card is drawn instead of three.
          if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.factionDraws != 0)
          {
            drawNumber = 1;
          }
          actions.Add(new CommDrawRequestAction(drawNumber, "null"));
        }
        else
        {
          FinishAllCardActions();
        }
      }
    }
  }

  public override void CustomAIUpdate()
  {
    if (!inProcess)
    {
      CardManager.instance.DisableAllCardParticles();
      CardManager.instance.selectedCard = null;
      inProcess = true;
    }
    else
    {
      if (actions.Count > 0)
      {
        actions[0].CustomUpdate();
      }
      else
      {
        if (cardsLeft > 0)
        {
          cardsLeft--;
          int drawNumber = 3;
          if (CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.factionDraws != 0)
          {
            // In the same case the AI version draws five instead of one.
            drawNumber = 5;
          }
          actions.Add(new CommDrawAction(drawNumber, "null"));
        }
        else
        {
          FinishAllCardActions();
        }
      }
    }
  }

  public override void ReturnValue()
  {
    // Fixed score. It replaces the current best only when strictly greater, so a tie keeps the
    // earlier card.
    int score = 10;
    if (score > AIPlayerNew.instance.bestFactionValue)
    {
      AIPlayerNew.instance.bestFactionCard = this;
      AIPlayerNew.instance.bestFactionValue = score;
    }
  }
}
