/*
 * Records the top two deck cards, then alternates draws and kills. When actionsLeft is 4 or 2 it
 * queues a draw of 2. At 3 it offers cards worth less than the first recorded card, and at 1 cards
 * worth more than the second. A chosen card is killed by ID through a queued CardKillRequest.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TheCompromizer : FactionCard
{
    CommunityCard card1;
    CommunityCard card2;

    int actionsLeft = 4;

    public TheCompromizer() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
            card1 = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            card2 = CardManager.instance.deckCards[1].GetComponent<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }

            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                // The even values 4 and 2 draw. The odd values choose which recorded card sets the
                // kill threshold.
                if (actionsLeft % 2 == 0)
                {
                    actions.Add(new CommDrawRequestAction(2, "null"));
                }
                else if (actionsLeft == 3)
                {
                    List<CommunityCard> possibleKills = GetPossibleKills(card1);
                    // With no candidate the step queues nothing and the countdown moves on.
                    if (possibleKills.Count > 0) { actions.Add(new CommSelectAction(possibleKills, "KILL", false)); } 
                }
                else if (actionsLeft == 1)
                {
                    List<CommunityCard> possibleKills = GetPossibleKills(card2);
                    if (possibleKills.Count > 0) { actions.Add(new CommSelectAction(possibleKills, "KILL", false)); }
                }
                
                
                actionsLeft--;
            }
            else { FinishAllCardActions(); }
        }
    }

    /// <summary>
    /// Scans board rows 1 to 5 for unprotected cards. Against card1 a value must be strictly lower
    /// and card2 is excluded; against card2 it must be strictly higher and card1 is excluded. With
    /// card1 worth 5 and cards worth 3, 5 and 7 on the board, only the 3 qualifies. A card that is
    /// neither card1 nor card2 yields an empty list.
    /// </summary>
    List<CommunityCard> GetPossibleKills(CommunityCard card)
    {
        List<CommunityCard> comms = new List<CommunityCard>();
        for (int i = 1; i < 6; i++)
        {
            foreach (GameObject tempCard in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard comm = tempCard.GetComponent<CommunityCard>();
                if (!comm.statusManager.allyProtected)
                {
                    if (card == card1) { if (comm.properties.value < card.properties.value && comm != card2) { comms.Add(comm); } }
                    else if (card == card2) { if (comm.properties.value > card.properties.value && comm != card1) { comms.Add(comm); } }
                }
            }
        }
        return comms;
    }
}
