/*
 * The player first picks an unprotected card in board lists 1–2 to kill, and that card's value is
 * remembered. Then up to four more picks offer only unprotected cards in lists 4–5 with exactly
 * that value, each chosen card being killed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Martyrdom : FactionCard
{
    int actionsLeft = 5;
    /// <summary>
    /// -100 means no value has been captured yet.
    /// </summary>
    int valueSelected = -100;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {

            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                // During the first selection actionsLeft is already 4, so only the first pick sets
                // the value. If that selection never happened, the value stays -100 and later
                // steps match only cards valued -100.
                if (valueSelected == -100 && actionsLeft == 4)
                {
                     valueSelected = CardManager.instance.selectedCard.properties.value;
                }
                
                CardManager.instance.selectedCard = null;



            }
            actions[0].CustomUpdate();

        }
        else if (actionsLeft >= 5)
        {
            actionsLeft--;

            List<CommunityCard> possibleCards = new List<CommunityCard>();
            for (int x = 1; x < 3; x++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[x])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }
            }

            if (possibleCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleCards, "KILL"));
            }

        }
        else if (actionsLeft > 0)
        {
            actionsLeft--;

            List<CommunityCard> possibleCards = new List<CommunityCard>();
            for (int x = 4; x < 6; x++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[x])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected && communityCard.properties.value == valueSelected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }
            }

            // When no card matches the value, this pick is skipped but still counted.
            if (possibleCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleCards, "KILL"));
            }

        }
        else
        {
            // The card finishes only after all five steps have been counted down.
            FinishAllCardActions();
        }

    }

}
