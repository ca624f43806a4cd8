/*
 * Records the cards in board list 3 on the first frame, then offers three drag moves that take
 * unfrozen, unprotected list-3 cards to position 1 or 5. After the drags it sums the values of the
 * recorded cards that have left list 3. If that sum is at least 20, it offers one more drag, to
 * position 5 only, for the highest-valued eligible card still in list 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Kiytana : FactionCard
{
    /// <summary>
    /// Counts down from 4. The values 4, 3 and 2 are the three drags, 1 is the value check, and 0
    /// finishes the card.
    /// </summary>
    int actionsLeft = 4;
    List<CommunityCard> movedCards;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
            // This snapshot includes frozen and protected cards, so they count toward the sum if
            // they leave list 3 some other way.
            movedCards = new List<CommunityCard>();

            foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard communityCard = card.GetComponent<CommunityCard>();
                movedCards.Add(communityCard);
            }

        }
        else if (actions.Count > 0)
        {

            actions[0].CustomUpdate();

        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            // Candidates are rebuilt from the current list 3 on each pass, so cards already
            // dragged away are not offered again. When none are eligible, the drag is skipped but
            // still counted.
            if (actionsLeft > 1)
            {
                actionsLeft--;

                List<CommunityCard> possibleCards = new List<CommunityCard>();
                foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.frozen && !communityCard.statusManager.allyProtected)
                    {
                        possibleCards.Add(communityCard);
                    }
                }

                if (possibleCards.Count > 0)
                {
                    int[] pletons = { 1, 5 };
                    actions.Add(new CommDragConsequence(possibleCards, pletons));
                }
            }
            else if (actionsLeft == 1)
            {
                actionsLeft--;

                // Only snapshot cards that are no longer in list 3 are kept. Removals are
                // collected first because a List cannot be changed while foreach is walking it.
                List<CommunityCard> cardsToRemove = new List<CommunityCard>();
                foreach (CommunityCard card in movedCards)
                {
                    if (CardManager.instance.FindCurrentPosition(card) == 3)
                    {
                        cardsToRemove.Add(card);
                    }
                }

                foreach(CommunityCard card in cardsToRemove)
                {
                    movedCards.Remove(card);
                }

                int counter = 0;
                foreach (CommunityCard card in movedCards)
                {
                    counter += card.properties.value;
                }

                // For example, moved cards valued 12 and 9 sum to 21, which triggers the final
                // drag; 12 and 7 sum to 19, which does not.
                if (counter >= 20)
                {
                    // A higher value clears the list and ties are added to it, so all cards
                    // sharing the top value are offered. For example, values 4, 7 and 7 offer both
                    // 7s.
                    int worstValue = -15000;
                    List<CommunityCard> possibleCards = new List<CommunityCard>();
                    foreach (GameObject card in CardManager.instance.cardsOnBoard[3])
                    {
                        CommunityCard communityCard = card.GetComponent<CommunityCard>();
                        if (!communityCard.statusManager.allyProtected && !communityCard.statusManager.frozen)
                        {
                            if (communityCard.properties.value > worstValue)
                            {
                                worstValue = communityCard.properties.value;
                                possibleCards.Clear();
                                possibleCards.Add(communityCard);
                            }else if (communityCard.properties.value == worstValue)
                            {
                                worstValue = communityCard.properties.value;
                                possibleCards.Add(communityCard);
                            }
                        }

                    }
                    if (possibleCards.Count > 0)
                    {
                        int[] pletons = { 5 };
                        actions.Add(new CommDragConsequence(possibleCards, pletons));
                    }
                }

            }
            else
            {
                FinishAllCardActions();
            }
        }

    }
}
