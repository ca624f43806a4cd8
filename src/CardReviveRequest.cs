using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This Action Revive a Particular Card in the CardManager.
/// </summary>
public class CardReviveRequest : MoWAction
{

    public CommunityCard cardToRevive;

    public int rowToAddCard = 3;

    /// <summary>
    /// Initializes the Revive Action with the Card to Revive and the position where it should be added.
    /// <paramref name="_rowToAddCard"/> Is clamped between 0 and 7, inclusive.
    /// </summary>
    public CardReviveRequest(CommunityCard _cardToRevive, int _rowToAddCard)
    {
        // The row is clamped to 0..7, so 9 becomes 7 and -1 becomes 0.
        Debug.Log("AI REVIVE: " + _cardToRevive.properties.cardName);
        cardToRevive = _cardToRevive;
        this.rowToAddCard = Mathf.Clamp(_rowToAddCard, 0, 7);
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            // Layout: sender/CardReviveAction/cardID/row/origin, with origin last in this message.
            string toSend = PlayerData.instance.localPlayer.playerName + "/CardReviveAction/" + cardToRevive.cardID + "/" + rowToAddCard + "/" + origin;
            NetworkManager.instance.SendAction(toSend);

            PlayerData.instance.isWaitingForServer = true;
            return;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

            // Only a faction origin removes the request here. For a roundEffect or any other
            // origin it stays in its list.
            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
            else if(origin == ActionOrigins.roundEffect)
            {

            }
        }

    }

}
