/// <summary>
/// Asks the server to draw a faction card from deckOwner's deck into handOwner's hand, then removes
/// itself from the list matching its origin once PlayerData.isWaitingForServer is cleared. A
/// gameManager-origin request first waits until it is the only pending action, while other origins
/// send at once.
/// </summary>
public class FactDrawRequest : MoWAction {
    string deckOwner = string.Empty;
    string handOwner = string.Empty;
    public FactDrawRequest(string _deckOwner, string _handOwner)
    {
        deckOwner = _deckOwner;
        handOwner = _handOwner;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            if(origin == ActionOrigins.gameManager)
            {
                // While other actions are pending, it moves itself to the back and resets
                // inProcess, so the next update repeats this check.
                if (GameManager.instance.pendingActions.Count > 1)
                {
                    GameManager.instance.pendingActions.Remove(this);
                    GameManager.instance.pendingActions.Add(this);
                    inProcess = false;
                }
                else
                {
                    SendActionRequest();
                }
            }
            else
            {
                SendActionRequest();
            }
        }
        else
        {
            if (!PlayerData.instance.isWaitingForServer)
            {
                if (origin == ActionOrigins.gameManager)
                {
                    
                    GameManager.instance.pendingActions.Remove(this);
                }
                else if(origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }

    void SendActionRequest()
    {
        // The message format is sender/FactDrawAction/origin/deck owner/hand owner, with the
        // origin enum written by its name.
        string str = PlayerData.instance.localPlayer.playerName 
            + "/FactDrawAction/" 
            + origin + "/" 
            + deckOwner + "/"
            + handOwner;
        NetworkManager.instance.SendAction(str);
        PlayerData.instance.isWaitingForServer = true;
    }
}
