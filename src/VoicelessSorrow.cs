/*
 * Runs a faction effect as a state machine called once per update. On the first call it records
 * the unprotected, unfrozen cards in row 3. Next, it chooses up to three row-4 cards, shuffling
 * first when there are more than three, and offers them in three optional drags to position 3.
 * Last, it drags the recorded row-3 cards to position 1. While a CardShuffleAction is at the head
 * of the queue, its list is captured at tick 245 and cut down to three cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class VoicelessSorrow : FactionCard
{
    List<CommunityCard> shuffledCards;
    /// <summary>
    /// Taken from row 3 before any drags, so cards moved into row 3 later are not included.
    /// </summary>
    List<CommunityCard> neutralCards;
    int stuffLeft = 5;
    public VoicelessSorrow()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            inProcess = true;
            shuffledCards = null;
            neutralCards = new List<CommunityCard>();
            foreach(GameObject gm in CardManager.instance.cardsOnBoard[3])
            {
                CommunityCard card = gm.GetComponent<CommunityCard>();
                if(!card.statusManager.allyProtected
                    && !card.statusManager.frozen)
                {
                    neutralCards.Add(card);
                }
            }
        }
        else if(actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction shuffleAction = (CardShuffleAction) actions[0];
                if(shuffleAction.inProcess && shuffleAction.processTicks == 245)
                {
                    shuffledCards = new List<CommunityCard>(shuffleAction.cardList);
                    // Only the first three cards in shuffled order are kept for the drags.
                    while(shuffledCards.Count > 3)
                    {
                        shuffledCards.RemoveAt(3);
                    }
                }
            }
            if(actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if(stuffLeft >= 5)
        {
            stuffLeft--;
            List<string> IDsToShuffle = new List<string>();
            List<CommunityCard> validCards = new List<CommunityCard>();
            foreach(GameObject gm in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard card = gm.GetComponent<CommunityCard>();
                if(!card.statusManager.frozen
                    && !card.statusManager.allyProtected)
                {
                    IDsToShuffle.Add(card.cardID);
                    validCards.Add(card);
                }
            }

            // With more than three eligible row-4 cards, they are shuffled so the three kept are
            // chosen at random. With one to three, all of them are used without a shuffle. With
            // none, stuffLeft jumps to 1, skipping the three drag steps and going to the row-3
            // drag.
            if(validCards.Count > 3)
            {
                actions.Add(new CardShuffleRequest(IDsToShuffle, 4));
            }
            else if(validCards.Count > 0)
            {
                shuffledCards = new List<CommunityCard>(validCards);
            }
            else if(validCards.Count == 0)
            {
                stuffLeft = 1;
            }
        }
        else if(stuffLeft > 1)
        {
            // Runs for stuffLeft 4, 3 and 2, giving three drag passes. Each pass first drops cards
            // that are no longer at position 4.
            stuffLeft--;
            List<CommunityCard> copy = new List<CommunityCard>();
            foreach(CommunityCard card in shuffledCards)
            {
                int pos = CardManager.instance.FindCurrentPosition(card);
                if(pos != 4)
                {
                    copy.Add(card);
                }
            }

            foreach(CommunityCard card in copy)
            {
                shuffledCards.Remove(card);
            }

            // Once skippedAction is set, the later passes queue nothing but still count down.
            if(shuffledCards.Count > 0 && !skippedAction)
            {
                int[] position = {3};
                actions.Add(new CommDragConsequence(shuffledCards, position, true));
            }
        }
        else if(stuffLeft == 1)
        {
            stuffLeft--;
            // Uses the row-3 snapshot from the first call, not the current row 3.
            if(neutralCards.Count > 0)
            {
                int[] position = {1};
                actions.Add(new CommDragConsequence(neutralCards, position, false));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
