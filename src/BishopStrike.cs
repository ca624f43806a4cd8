/*
 * Faction card that kills up to two male cards from rows 1 to 5 whose values together stay at or
 * below 18. Each idle step offers a kill selection; when the player picks a card while that
 * selection heads the queue, the selection is finished, a kill request is appended behind it and
 * the card's value is added to pointsKilledSoFar, which narrows the next step's candidates.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class BishopStrike : FactionCard
{
    /// <summary>
    /// Sum of the values of cards already picked. Example: a first pick of value 11 limits the
    /// second pick to values of 7 or less.
    /// </summary>
    private int pointsKilledSoFar;

    private int actionsLeft = 2;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
        }

        else if(actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CommSelectAction)  && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();

                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                pointsKilledSoFar += ((CommunityCard)CardManager.instance.selectedCard).properties.value;
                CardManager.instance.selectedCard = null;
            }

            actions[0].CustomUpdate();
        }
        
        else if(actionsLeft > 0)
        {
            // Decremented even when no card qualifies, so an empty candidate list still uses up
            // one of the two attempts.
            actionsLeft --;

            List<CommunityCard> cards = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard cc = item.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && (cc.properties.value + pointsKilledSoFar) <= 18 && cc.properties.sex == CommunityCardValues.Sex.male)
                    {
                        cards.Add(cc);
                    }
                }
            }

            if(cards.Count > 0)
                actions.Add(new CommSelectAction(cards , "KILL", false));
        }

        else
        {
            FinishAllCardActions();
        }
    }
}
