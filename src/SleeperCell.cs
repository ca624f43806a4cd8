/*
 * Runs two selection rounds counted down by stuffLeft. Each idle call lists the non-ally-protected
 * cards in rows 1 to 5 that have not yet been modified and queues a selection labelled with the
 * amount to add. Each pick queues a value add and records the card in modifiedCards. The first
 * pick adds 8 and the second adds 7. modifiedCards stops the same card from being offered twice.
 */
using System.Collections.Generic;
using UnityEngine;

// Increase the value of two cards by eight and seven.

public class SleeperCell : FactionCard
{
    private List<CommunityCard> modifiedCards;

    /// <summary>
    /// Decremented before the candidate list is built, so it is 1 during the first selection and 0
    /// during the second.
    /// </summary>
    private int stuffLeft = 2;

    public SleeperCell() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            modifiedCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                CommSelectAction act = (CommSelectAction)actions[0];
                act.FinishSelection();

                CommunityCard card = (CommunityCard)CardManager.instance.selectedCard;

                // stuffLeft is 1 on the first pick, giving +8, and 0 on the second, giving +7; the
                // selection label uses the same test, so label and amount agree.
                if (stuffLeft > 0)
                {
                    actions.Add(new CommValueAddRequest(card, this, 8));
                }
                else
                {
                    actions.Add(new CommValueAddRequest(card, this, 7));
                }
                // Recorded here so the second round's candidate list leaves this card out.
                modifiedCards.Add(card);

                CardManager.instance.selectedCard = null;
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (stuffLeft > 0)
            {
                stuffLeft--;
                List<CommunityCard> possibleKills = new List<CommunityCard>();
                for (int i = 1; i < 6; i++)
                {
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comCard = card.GetComponent<CommunityCard>();
                        if (!comCard.statusManager.allyProtected && !modifiedCards.Contains(comCard))
                        {
                            possibleKills.Add(comCard);
                        }
                    }
                }
                // With no candidates no selection is queued, and the next idle call moves on to
                // the next round or finishes.
                if (possibleKills.Count > 0)
                {
                    string text = "ADD ";
                    if (stuffLeft > 0)
                    {
                        text += "8";
                    }
                    else
                    {
                        text += "7";
                    }
                    actions.Add(new CommSelectAction(possibleKills, text));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
