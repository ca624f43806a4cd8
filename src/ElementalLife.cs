/*
 * Looks at the top five deck cards on the first update, records the color and value of the first
 * one, and keeps those among the next four that share either of them. Later updates run the front
 * queued action, or, when the queue is empty, queue one draw request with argument 2 and then four
 * with argument 3. After that, any kept cards now at position 3 are offered as a drag to row 2.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ElementalLife : FactionCard
{
    private int drawsLeft = 5;
    private CardColors colorDrawn;
    private int valueDrawn;
    private List<CommunityCard> cardsToDrag;
    public ElementalLife()
    {

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            CommunityCard card = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            colorDrawn = card.properties.cardColor;
            valueDrawn = card.properties.value;
            cardsToDrag = new List<CommunityCard>();
            // Starts at 1 because deck card 0 is the reference. Indexes 1 to 4 are read before any
            // draw, so the deck must hold at least five cards at the first update.
            for (int i = 1; i < 5; i++)
            {
                CommunityCard cDrawn = CardManager.instance.deckCards[i].GetComponent<CommunityCard>();
                if (cDrawn.properties.cardColor == colorDrawn ||
                    cDrawn.properties.value == valueDrawn)
                {
                    cardsToDrag.Add(cDrawn);
                }
            }
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if (drawsLeft >= 5)
        {
            // drawsLeft starts at 5, so this branch runs only once (5 → 4). The remaining four
            // draws go through the next branch, counting 4, 3, 2, 1 down to 0.
            drawsLeft--;
            actions.Add(new CommDrawRequestAction(2, "null"));
        }
        else if (drawsLeft > 0)
        {
            drawsLeft--;
            actions.Add(new CommDrawRequestAction(3, "null"));
        }
        else
        {
            List<CommunityCard> toRemove = new List<CommunityCard>();
            foreach (CommunityCard cArmed in cardsToDrag)
            {
                // Only kept cards sitting at position 3 stay candidates. They are removed through
                // a second list because cardsToDrag cannot change while foreach walks it.
                if (CardManager.instance.FindCurrentPosition(cArmed) != 3)
                {
                    toRemove.Add(cArmed);
                }
            }
            foreach (CommunityCard cDelete in toRemove)
            {
                cardsToDrag.Remove(cDelete);
            }
            // This branch runs again on every empty queue and rechecks positions, so a drag is
            // offered again while any kept card is still at position 3.
            if (cardsToDrag.Count > 0)
            {
                actions.Add(new CommDragConsequence(cardsToDrag, new int[] { 2 }, false));
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
