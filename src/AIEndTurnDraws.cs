/*
 * Puts community draw requests for row 3 at the head of the pending actions, then removes itself,
 * all in its first update.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIEndTurnDraws : MoWAction
{
    public AIEndTurnDraws()
    {
        playerControlled = false;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            int total = CardManager.instance.cardsOnBoard[3].Count;
            // Runs at least once, and queues only while round is within roundLimit: 1 card in row
            // 3 gives 2 requests, and 3 or more cards still give 1.
            do
            {
                if (GameManager.instance.round <= GameManager.instance.roundLimit)
                {
                    GameManager.instance.pendingActions
                        .Insert(0, new CommDrawRequestAction(3, "null"));
                }
                total++;
            } while (total < 3);
            GameManager.instance.pendingActions.Remove(this);
        }
    }
}
