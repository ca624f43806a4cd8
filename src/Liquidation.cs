/*
 * Drags each unprotected, unfrozen, negative-value board card to position 1 or 5, one card per
 * idle pass. Next it shuffles the eligible cards in list 4 and records the cards that the shuffle
 * moves. Finally it offers the recorded cards a drag to position 2. negativeCards is built once on
 * the first frame, and lastMovement carries the results of the shuffle step into the final step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Liquidation : FactionCard
{

    readonly int[] positions = { 1, 5 };
    /// <summary>
    /// 2 means the shuffle step is next, 1 means the drag to position 2, and 0 finishes the card.
    /// </summary>
    int stuffLeft = 2;
    List<CommunityCard> negativeCards;
    List<CommunityCard> lastMovement;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {

            inProcess = true;

            negativeCards = new List<CommunityCard>();
            lastMovement = new List<CommunityCard>();

            for (int x = 1; x < 6; x++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[x])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected && !communityCard.statusManager.frozen && communityCard.properties.value < 0)
                    {
                        negativeCards.Add(communityCard);
                    }
                }
            }
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction action = (CardShuffleAction)actions[0];
                // A card is recorded only on the single tick where the shuffle action is in
                // process at processTicks 245, so each such tick adds that action's first card.
                if (action.inProcess && action.processTicks == 245)
                {
                    lastMovement.Add(action.cardList[0]);
                }
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }

        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            // The list is consumed from its head, so every negative card gets its own drag before
            // the shuffle step starts.
            if (negativeCards.Count > 0)
            {
                List<CommunityCard> list = new List<CommunityCard>();
                list.Add(negativeCards[0]);
                negativeCards.Remove(negativeCards[0]);
                actions.Add(new CommDragConsequence(list, positions));
            }
            else if (stuffLeft == 2)
            {
                stuffLeft--;

                List<string> cardsToShuffle = new List<string>();
                foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected && !communityCard.statusManager.frozen)
                    {
                        cardsToShuffle.Add(communityCard.cardID);
                    }
                }

                // Shuffling needs at least two cards. A single eligible card is recorded directly
                // without a shuffle, and with none the last step has nothing to drag.
                if (cardsToShuffle.Count > 1)
                {
                    actions.Add(new CardShuffleRequest(cardsToShuffle, 4));
                }
                else if (cardsToShuffle.Count == 1)
                {
                    lastMovement.Add(CardManager.instance.GetCommunityCardFromID(cardsToShuffle[0]));
                }

            }
            else if (stuffLeft == 1)
            {
                stuffLeft--;

                if (lastMovement.Count > 0)
                {
                    // This local array shadows the positions field, so here the target is position
                    // 2 only.
                    int[] positions = { 2 };
                    actions.Add(new CommDragConsequence(lastMovement, positions));
                }

            }
            else
            {
                FinishAllCardActions();
            }
        }

    }

}
