/*
 * Asks for one community card to be replaced by one from the afterlife. It sends their IDs, the
 * origin and the killed card's position as a SwapWithAfterlifeAction message, then waits for
 * PlayerData.isWaitingForServer to clear before removing itself.
 */
using UnityEngine;

public class SwapWithAfterlifeRequest : MoWAction
{

    public string cardToKill;
    public string cardToRevive;
    int position;

    public SwapWithAfterlifeRequest(CommunityCard _cardToKill, CommunityCard _cardToRevive)
    {
        cardToKill = _cardToKill.cardID;
        cardToRevive = _cardToRevive.cardID;
        // The position is taken when the request is built, not when the message is sent.
        position = CardManager.instance.FindCurrentPosition(_cardToKill);

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            string toSend = PlayerData.instance.localPlayer.playerName + "/SwapWithAfterlifeAction/" + cardToKill + "/" + cardToRevive + "/" + origin + "/" + position;
            NetworkManager.instance.SendAction(toSend);

            PlayerData.instance.isWaitingForServer = true;
            return;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;
            RemoveActionFromList();
        }

    }
}
