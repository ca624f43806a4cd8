/*
 * Plays a shuffle animation for a fixed list of community cards and then moves them all into one
 * row. The first update resolves the IDs to cards. After that, processTicks counts down from 250
 * and each listed value triggers one step: gather to the plateau at 245, face down at 244, shuffle
 * sprite on at 200 and off at 80, face up at 26, and move to rowToAddCards at 25.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


/// <summary>
/// This Action Shuffles a List of Community Cards and adds them to the deck.
/// </summary>
public class CardShuffleAction : MoWAction
{
    List<string> shuffleList;
    public List<CommunityCard> cardList;

    bool done;

    int rowToAddCards;

    public CardShuffleAction(List<string> _shuffleList, int rowToAddCards)
    {
        shuffleList = _shuffleList;
        cardList = new List<CommunityCard>();
        processTicks = 250;
        this.rowToAddCards = rowToAddCards;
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
            // Each step fires on exactly one tick because the count only ever decreases by one per
            // update.
            if (processTicks == 245)
            {
                foreach (CommunityCard card in cardList)
                {
                    card.position = CardManager.instance.plateauPosition;
                }
            }
            else if (processTicks == 244)
            {
                foreach (CommunityCard card in cardList)
                {
                    card.displayFace = DisplayFace.back;
                }
            }
            else if(processTicks == 200)
            {
                UIManager.instance.SetSpriteEnabled("shuffle", true);   //Shuffle Sprite
            }
            else if(processTicks == 80)
            {
                UIManager.instance.SetSpriteEnabled("shuffle", false);  //Shuffle Sprite
            }
            else if(processTicks == 26)
            {
                foreach (CommunityCard card in cardList)
                {
                    card.displayFace = DisplayFace.front;
                }
            }
            else if (processTicks == 25)
            {
                foreach (CommunityCard card in cardList)
                {
                    // Cards go into the row in the order of the list.
                    CardManager.instance.MoveCard(card.gameObject, rowToAddCards);
                }
            }
            else if (processTicks < 0)
            {
                // Only a faction-origin action removes itself here, from the first pending faction
                // card's action list.
                if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }

    }

    public List<CommunityCard> GetList()
    {
        return cardList;
    }
}
