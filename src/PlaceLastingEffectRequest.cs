// Asks the server to place a lasting-effect card in a row; the echo becomes a PlaceLECAction. Behaviour: with PlayerData.handleActions.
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
    }
}
