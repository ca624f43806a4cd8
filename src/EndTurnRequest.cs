/*
 * Tops row 3 up with community draw requests and lets every other pending action go first. Only
 * then does it send the end-turn request to the server, and it waits for the reply before leaving
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndTurnRequest : MoWAction
{
    private bool alreadyDidDraws;
    public EndTurnRequest()
    {
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            AssignOrigin();
            if (!alreadyDidDraws || GameManager.instance.pendingActions.Count > 1)
            {
                if (!alreadyDidDraws)
                {
                    alreadyDidDraws = true;
                    int draws = CommDrawManager.instance.AddDraws();
                    // Counts the cards on the board plus the extra draws. The do-while adds at
                    // least one request; for example, 1 card and 0 extra draws give 2 requests.
                    int total = CardManager.instance.cardsOnBoard[3].Count + draws;
                    do
                    {
                        GameManager.instance.pendingActions
                            .Add(new CommDrawRequestAction(3, "null"));
                        total++;
                    } while (total < 3);
                }
                
                // Moves itself to the back of the queue, behind the draws just added; only a
                // gameManager origin is rotated this way.
                if(origin == ActionOrigins.gameManager)
                {
                    GameManager.instance.pendingActions.Remove(this);
                    GameManager.instance.pendingActions.Add(this);
                }
            }
            else
            {
                inProcess = true;
                string str = PlayerData.instance.localPlayer.playerName
                            + "/EndTurnAction";
                NetworkManager.instance.SendAction(str);
                PlayerData.instance.isWaitingForServer = true;
            }
        }
        else
        {
            if (!PlayerData.instance.isWaitingForServer)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
        }
    }
}
