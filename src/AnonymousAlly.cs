/*
 * Reads the top two deck cards before any draw. It then draws and places the first card in rows
 * chosen by its starting position. Only when the first card's value is 5 or less does it draw the
 * second and place it in row 2 or 4.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnonymousAlly : FactionCard
{
    int[] startPos;
    /// <summary>
    /// Only stuffLeft1 starts at 2. stuffLeft2 starts at 0, which skips the second draw unless
    /// setup raises it.
    /// </summary>
    int stuffLeft2, stuffLeft1 = 2;
    CommunityCard cardDrawn;
    CommunityCard cardDrawn2;
    public AnonymousAlly()
    {
    }

    override
    public void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            cardDrawn = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            cardDrawn2 = CardManager.instance.deckCards[1].GetComponent<CommunityCard>();
            // Example: a first card of value 5 enables the second draw, while one of value 6 does
            // not.
            if(cardDrawn.properties.value <= 5)
            {
                stuffLeft2 = 2;
            }

            // Positions default to 2 and 4, become 1 and 5 for loyalists, and become 0 and 6 for
            // allies.
            startPos = new int[] { 2, 4 };
            if (cardDrawn.properties.startingPosition == StartingPosition.loyalists)
            {
                startPos = new int[]  { 1, 5 };
            } else if (cardDrawn.properties.startingPosition == StartingPosition.allies)
            {
                startPos = new int[] { 0, 6 };
            }
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if (stuffLeft1 > 1)
        {
            stuffLeft1--;
            actions.Add(new CommDrawRequestAction(true, true));
        }
        else if (stuffLeft1 > 0)
        {
            stuffLeft1--;
            List<CommunityCard> comList = new List<CommunityCard>();
            comList.Add(cardDrawn);
            actions.Add(new CommDragConsequence(comList, startPos));
        }
        else if (stuffLeft2 > 1)
        {
            stuffLeft2--;
            actions.Add(new CommDrawRequestAction(true, true));
        }
        else if (stuffLeft2 > 0)
        {
            stuffLeft2--;
            List<CommunityCard> comList = new List<CommunityCard>();
            comList.Add(cardDrawn2);
            int[] starPos = { 2, 4 };
            actions.Add(new CommDragConsequence(comList,starPos));
        }
        else
        {
            FinishAllCardActions();
        }

    }
}
