using UnityEngine;

/// <summary>
/// Spawns a copy of a Faction card on a Faction deck, chosen by a provided card ID (don't mind the "owner" modifier).
/// </summary>
public class SpawnFactionCardRequest : MoWAction
{       
    string cardID;
    string ownerName;

    public SpawnFactionCardRequest(string _cardID, string _ownerName)
    {
        // Only the first 8 characters are kept. When the base ID is 8 characters, this drops a
        // "-NN" copy suffix.
        if(_cardID.Length <= 8)
            cardID = _cardID;
        else
            cardID = _cardID.Substring(0, 8);

        ownerName = _ownerName;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            // Layout: sender/SpawnFactionCardAction/cardID/owner/origin.
            string toSend = PlayerData.instance.localPlayer.playerName + "/SpawnFactionCardAction/" + cardID + "/" + ownerName + "/" + origin;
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
