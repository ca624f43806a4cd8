/*
 * Gathers the free cards in rows 1 and 2 and their colors on the first update. It then walks
 * stuffLeft from 4 to 0, one step per empty queue. Step 4 lets the player pick a row-5 card whose
 * color is among those gathered. Step 3 picks one of the gathered cards with the same color as the
 * first pick. Step 2 swaps the two picks, and step 1 revives a random afterlife card with argument
 * 2. Picks are captured while the select actions are in the queue: the first goes to card1 and the
 * second to card2.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exfiltration : FactionCard
{
    private int stuffLeft = 4;

    private CommunityCard card1;
    private CommunityCard card2;
    private List<CardColors> possibleColors;
    private List<CommunityCard> selfCards;
    public Exfiltration()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            possibleColors = new List<CardColors>();
            selfCards = new List<CommunityCard>();
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            // Scans rows 1 and 2. possibleColors may hold duplicates, which does not matter
            // because it is only used with Contains.
            for (int i = 1; i < 3; i++)
            {
                foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = cardGO.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected &&
                        !card.statusManager.frozen)
                    {
                        possibleColors.Add(card.properties.cardColor);
                        selfCards.Add(card);
                    }
                }
            }
        }
        else if (actions.Count > 0)
        {
            // A pick removes the select action itself and stores the card. Because card1 is filled
            // first, step 4 must run before step 3.
            if (CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                actions.Remove(actions[0]);
                if (card1 == null) card1 = (CommunityCard)CardManager.instance.selectedCard;
                else card2 = (CommunityCard)CardManager.instance.selectedCard;
                CardManager.instance.selectedCard = null;
            }
            // Checked again because the removal above can leave the queue empty.
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (stuffLeft > 0)
        {
            if (stuffLeft == 4)
            {
                List<CommunityCard> allyCards = new List<CommunityCard>();
                foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard card = cardGO.GetComponent<CommunityCard>();
                    if(!card.statusManager.frozen && !card.statusManager.allyProtected && possibleColors.Contains(card.properties.cardColor))
                    {
                        allyCards.Add(card);
                    }
                }
                if (allyCards.Count > 0)
                {
                    actions.Add(new CommSelectAction(allyCards, "SWAP", false));
                }
                else
                {
                    // With no eligible row-5 card, this minus 2 plus the shared decrement below
                    // takes stuffLeft from 4 to 1. That skips the second pick and the swap and
                    // goes straight to the revive.
                    stuffLeft -= 2;
                }
            }
            else if (stuffLeft == 3)
            {
                List<CommunityCard> userCards = new List<CommunityCard>();
                foreach(CommunityCard card in selfCards)
                {
                    // Candidates come only from the cards gathered at the start that match card1's
                    // color. Their frozen or protected state is not checked again here.
                    if (card.properties.cardColor == card1.properties.cardColor)
                    {
                        userCards.Add(card);
                    }
                }
                actions.Add(new CommSelectAction(userCards, "SWAP", false));
            }
            else if (stuffLeft == 2)
            {
                actions.Add(new SwapCommCardsRequest(card1, card2));
            }
            else if (stuffLeft == 1 && CardManager.instance.afterlifeCards.Count > 0)
            {
                int randomAfterlife = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard cardAfter = CardManager.instance.afterlifeCards[randomAfterlife].GetComponent<CommunityCard>();
                actions.Add(new CardReviveRequest(cardAfter, 2));
            }
            // Shared decrement, so each stuffLeft value is visited at most once. An empty
            // afterlife at step 1 still uses up that step.
            stuffLeft--;
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
