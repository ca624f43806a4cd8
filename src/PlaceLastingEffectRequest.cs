// Asks the server to place a lasting-effect card in a row; the echo becomes a PlaceLECAction (PlayerData.handleActions).
public class PlaceLastingEffectRequest : MoWAction
{
    public string cardID;
    public int row;
    public bool fromOpponentHand;

    public PlaceLastingEffectRequest(string _cardID, int _row, bool _fromOpponentHand)
    {
        cardID = _cardID;
        row = _row;
        fromOpponentHand = _fromOpponentHand;
    }

    public override void CustomUpdate()
    {
        // On the first tick it takes its list's origin, sends the request and raises
        // isWaitingForServer. Later ticks wait until handleActions clears the flag on the echo,
        // and only then remove the request.
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // The message ends with the origin so that handleActions, which reads it as the sixth
            // field, queues the echo in the same list.
            string handOwner = fromOpponentHand ? PlayerData.instance.oponentPlayer.playerName : PlayerData.instance.localPlayer.playerName;
            NetworkManager.instance.SendAction(PlayerData.instance.localPlayer.playerName + "/PlaceLECAction/" + cardID + "/" + row + "/" + handOwner + "/" + origin);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            RemoveActionFromList();
        }
    }
}
