/*
 * Shuffles a list of community cards on screen, then deals them one at a time, alternating between
 * row1 and row2 and starting with row1. processTicks starts at 200 plus count, where count is 20
 * ticks per card plus 20. Ticks above count run the shuffle animation, ticks from count down to 1
 * run the deal, and tick 0 removes the action.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action Shuffles a List of Community Cards and adds them to the deck evenly split between 2 rows.
/// </summary>
public class EvenDealShuffleAction : MoWAction
{
    List<string> shuffleList;
    public List<CommunityCard> cardList;

    bool done;

    int row1;
    int row2;

    int count;

    static readonly int timeBetweenCards = 20;
    static readonly int initialTime = 200;

    bool goTo1 = true;

    public EvenDealShuffleAction(List<string> _shuffleList, int row1, int row2)
    {
        shuffleList = _shuffleList;
        cardList = new List<CommunityCard>();
        this.row1 = row1;
        this.row2 = row2;

        // For 3 cards, count = 3 × 20 + 20 = 80, so processTicks starts at 280.
        count = (shuffleList.Count * timeBetweenCards) + timeBetweenCards;

        processTicks = initialTime + count;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            foreach (string cardName in shuffleList)
            {
                cardList.Add(CardManager.instance.GetCommunityCardFromID(cardName));
            }
        }
        else
        {
            processTicks--;

            if (processTicks > count)
            {
                // The offset runs from 199 down to 1, mirroring the fixed ticks of
                // CardShuffleAction: plateau at 195, face down at 194, sprite on at 150 and off at
                // 30.
                switch(processTicks - count)
                {
                    case 195:
                        foreach(CommunityCard card in cardList)
                        {
                            card.position = CardManager.instance.plateauPosition;
                        }
                        break;
                    case 194:
                        foreach(CommunityCard card in cardList)
                        {
                            card.displayFace = DisplayFace.back;
                        }
                        break;
                    case 150:
                        UIManager.instance.SetSpriteEnabled("shuffle", true);   //Shuffle Sprite
                        break;
                    case 30:
                        UIManager.instance.SetSpriteEnabled("shuffle", false);  //Shuffle Sprite
                        break;
                }
            }
            else if (processTicks > 0)
            {
                //Show Front
                if(processTicks % timeBetweenCards == 0)
                {
                    // On ticks divisible by 20 the next card is turned face up. With count 80 that
                    // happens at ticks 80, 60 and 40; by tick 20 the list is already empty.
                    if (cardList.Count > 0)
                    {
                        CommunityCard cardToAddHandle = cardList[0];
                        cardToAddHandle.displayFace = DisplayFace.front;
                    }
                }
                //Add Card to correct row
                else if((processTicks+1) % timeBetweenCards == 0)
                {
                    if(cardList.Count > 0)
                    {
                        CommunityCard cardToAddHandle = cardList[0];

                        // Each card moves one tick after it is shown (79, 59 and 39 in that
                        // example), and the target row flips after every card.
                        int rowToPlaceCard = goTo1 ? row1 : row2;
                        CardManager.instance.MoveCard(cardToAddHandle.gameObject, rowToPlaceCard);

                        goTo1 = !goTo1;

                        cardList.RemoveAt(0);

                        // Cards still waiting are pulled back to the plateau after each deal.
                        foreach (CommunityCard card in cardList)
                        {
                            card.position = CardManager.instance.plateauPosition;
                        }
                    }
                }
            }
            else
            {
                RemoveActionFromList();
            }
        }
    }
}
