/*
 * Requests a community card draw from the server and picks the message by how the action was built
 * and by its origin. The choices are a plateau draw with visibility flags, a plain draw for
 * game-manager actions, or a faction draw that names a target row. After sending, it waits on
 * PlayerData.isWaitingForServer and then leaves the queue its origin names.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CommDrawRequestAction : MoWAction
{
    public CommunityCard cardDraw;
    bool drawToPlateau;
    bool senderVisib, receiverVisib;
    public int rowToAddCard = 3;
    string cardToDrawID;

    /// <summary>
    /// This overload marks the draw as going to the plateau and fixes the row at 3; cardID is sent
    /// verbatim, including its default text "null".
    /// </summary>
    public CommDrawRequestAction(bool _senderVisib, bool _receiverVisib, string cardID = "null")
    {
        drawToPlateau = true;
        senderVisib = _senderVisib;
        receiverVisib = _receiverVisib;
        rowToAddCard = 3;
        cardToDrawID = cardID;
    }

    public CommDrawRequestAction(int rowNumber = 3, string cardID = "null")
    {
        // Only this overload leaves drawToPlateau false. The row is clamped into 0..6, so 9
        // becomes 6 and -2 becomes 0.
        rowToAddCard = Mathf.Clamp(rowNumber, 0, 6);
        cardToDrawID = cardID;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            string actionString = string.Empty;
            if (drawToPlateau)
            {
                actionString = PlayerData.instance.localPlayer.playerName
                                      + "/CommDrawToPlateau"
                                      + "/" + origin.ToString()
                                      + "/" + senderVisib.ToString()
                                      + "/" + receiverVisib.ToString()
                                      + "/" + cardToDrawID;
            }
            else if (origin == ActionOrigins.gameManager)
            {
                // The game-manager message carries no row or card id, so rowToAddCard and
                // cardToDrawID are ignored on this path.
                actionString = PlayerData.instance.localPlayer.playerName
                                  + "/CommDrawAction";
            }
            else if (origin == ActionOrigins.faction)
            {
                actionString = PlayerData.instance.localPlayer.playerName
                                  + "/FactCommDrawAction"
                                  + "/" + rowToAddCard.ToString()
                                  + "/" + cardToDrawID;
            }
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
            else if (origin == ActionOrigins.roundEffect)
            {
            }
        }
    }
}
