/*
 * Sets who moves first. SelectedTurnOrderRequest sends the chosen first player's name to the
 * server and finishes once PlayerData.isWaitingForServer is false. SelectedTurnOrderAction applies
 * that name by setting GameManager.inverseTurnOrder.
 */
using UnityEngine;
using TMPro;

public class SelectedTurnOrderRequest : MoWAction
{
    string firstPlayerName;
    public SelectedTurnOrderRequest (string firstPlayerName)
    {
        this.firstPlayerName = firstPlayerName;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            string actionString = PlayerData.instance.localPlayer.playerName + "/SelectedTurnOrderAction/" + firstPlayerName;
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            RemoveActionFromList();
        }
    }
}

public class SelectedTurnOrderAction : MoWAction
{
    string firstPlayerName;
    public SelectedTurnOrderAction(string firstPlayerName)
    {
        this.firstPlayerName = firstPlayerName;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // The flag is false only when the named player is the local one; any other name, such
            // as the opponent's, sets it true. The action removes itself on the next call.
            if (PlayerData.instance.localPlayer.playerName == firstPlayerName)
            {
                GameManager.instance.inverseTurnOrder = false;
            }
            else
            {
                GameManager.instance.inverseTurnOrder = true;
            }
        }
        else
        {
            RemoveActionFromList();
        }
    }
}
