/*
 * Draws four cards one at a time through CommDrawAction and gives each draw 75 updates before
 * dropping it and starting the next. A drawn card with factionDraws above zero is moved to
 * factionDrawRow, which stays 5 unless CustomUpdate sets it to 1. After the fourth draw's
 * countdown ends, the card takes itself off FactionManager's pending list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FactionalMayhem : FactionCard
{
    private int cardsToDraw = 4;
    [HideInInspector]
    public int counter;
    private bool alreadySelectedCard;
    private int factionDrawRow = 5;
    public FactionalMayhem()
    {

    }

    // The person's side: the same draws, the cards that give a faction draw going to the local player's row 1.
    public override void CustomUpdate()
    {
        factionDrawRow = 1;
        CustomAIUpdate();
    }

    public override void CustomAIUpdate()
    {
        // A new draw starts only while the queue is empty and inProcess is false. inProcess is
        // cleared when a countdown ends.
        if (cardsToDraw > 0 && actions.Count == 0)
        {
            if (!inProcess)
            {
                inProcess = true;
                actions.Add(new CommDrawAction(3, "null"));
                counter = 75;
                cardsToDraw--;
            }
        }
        else
        {
            if (actions.Count > 0 && actions[0].GetType() == typeof(CommDrawAction))
            {
                // alreadySelectedCard limits the move to once per draw, on the first update in
                // which the drawn card is known.
                if (actions.Count > 0 && ((CommDrawAction)actions[0]).cardDraw != null && !alreadySelectedCard)
                {
                    if (((CommDrawAction)actions[0]).cardDraw.properties.factionDraws > 0)
                    {
                        CardManager.instance.MoveCard(((CommDrawAction)actions[0]).cardDraw.gameObject, factionDrawRow);
                    }
                    alreadySelectedCard = true;
                }
                counter--;

                // Example: counter set to 75 reaches 0 on the 75th update of this branch. The draw
                // action is then dropped and the next draw may start.
                if (counter == 0)
                {
                    actions.Remove(actions[0]);
                    inProcess = false;
                    alreadySelectedCard = false;
                    if (cardsToDraw == 0)
                    {
                        FactionManager.instance.pendingFactionCards.Remove(this);
                    }
                }
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
    }

    public override void ReturnValue()
    {
        // Registers itself as the AI's best faction card with a fixed value of 999, whatever the
        // board state.
        AIPlayerNew.instance.bestFactionCard = this;
        AIPlayerNew.instance.bestFactionValue = 999;
        Debug.Log(AIPlayerNew.instance.bestFactionValue + "  11 WTF");
    }
}
