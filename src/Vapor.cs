/*
 * Runs a faction effect as a state machine called once per update. It makes five draw requests,
 * shuffles the cards in row 3, then drags them to position 2 over five passes. While a
 * CardShuffleAction is at the head of the queue, its card list is copied into shuffledCards at
 * tick 245. The next steps depend on that copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Vapor : FactionCard
{
    List<CommunityCard> shuffledCards;
    List<CommunityCard> cardsToDrag;
    /// <summary>
    /// Counts 11 down to 7 for five draw requests, 6 for the shuffle, 5 for the first drag, and 4
    /// to 1 for four more drags.
    /// </summary>
    int stuffLeft = 11;
    public Vapor()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
            shuffledCards = null;

        }
        else if(actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction shuffleAction = (CardShuffleAction) actions[0];
                // The list is copied at tick 245 while the shuffle is still running. The code from
                // stuffLeft 5 onward reads this copy.
                if(shuffleAction.inProcess && shuffleAction.processTicks == 245)
                {
                    shuffledCards = new List<CommunityCard>(shuffleAction.cardList);
                }
            }
            if(actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if(stuffLeft > 6)
        {
            stuffLeft -= 1;
            actions.Add(new CommDrawRequestAction(3, "null"));
        }
        else if(stuffLeft == 6)
        {
            stuffLeft -= 1;
            List<string> IDsToShuffle = new List<string>();
            foreach(GameObject cardGO in CardManager.instance.cardsOnBoard[3])
            {
                IDsToShuffle.Add(cardGO.GetComponent<CommunityCard>().cardID);
            }
            // Every card in row 3 is shuffled, with no filter for frozen or protected cards.
            actions.Add(new CardShuffleRequest(IDsToShuffle, 3));
        }
        else if(stuffLeft == 5)
        {
            stuffLeft--;
            cardsToDrag = new List<CommunityCard>();
            // This step needs at least five captured cards. The first five in shuffled order
            // become the drag set and are removed from shuffledCards.
            for(int i = 0; i < 5; i++)
            {
                cardsToDrag.Add(shuffledCards[i]);
            }
            foreach(CommunityCard card in cardsToDrag)
            {
                shuffledCards.Remove(card);
            }
            int[] positon = {2};
            actions.Add(new CommDragConsequence(cardsToDrag, positon, false));
        }
        else if(stuffLeft > 0)
        {
            stuffLeft--;
            List<CommunityCard> copy = new List<CommunityCard>();
            foreach(CommunityCard card in cardsToDrag)
            {
                // Cards no longer at position 3 are collected first and removed afterwards,
                // because removing from cardsToDrag while looping over it would throw.
                if(CardManager.instance.FindCurrentPosition(card) != 3)
                {
                    copy.Add(card);
                }
            }

            foreach(CommunityCard card in copy)
            {
                cardsToDrag.Remove(card);
            }
            int[] position = {2};
            actions.Add(new CommDragConsequence(cardsToDrag, position, false));
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
