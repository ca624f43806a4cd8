using System.Collections.Generic;
using UnityEngine;

// The mulligan at the start of the match: the top three cards of the faction deck go back in at the positions the
// player chose (localPlayer.redrawCards "p0-p1-p2"; kept in place when none), the same positions are sent with
// "ready" (the opponent applies them in NetworkManager.OnOpponentIsReady), and the local player is ready.
public class RedrawAction : MoWAction
{
    public RedrawAction()
    {
        playerControlled = true;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            PlayerData.instance.localPlayer.hasLoaded = true;
            NetworkManager.instance.PlayerHasLoaded();
        }
        else
        {
            string positions = string.IsNullOrEmpty(PlayerData.instance.localPlayer.redrawCards) ? "0-1-2" : PlayerData.instance.localPlayer.redrawCards;
            string[] slots = positions.Split('-');
            List<FactionCard> deck = FactionManager.instance.P1FactionDeck;
            List<FactionCard> top = deck.GetRange(0, 3);
            deck.RemoveRange(0, 3);
            for (int i = 0; i < 3; i++)
            {
                deck.Insert(Mathf.Clamp(int.Parse(slots[i]), 0, deck.Count), top[i]);
            }
            NetworkManager.instance.PlayerIsReady(positions);
            PlayerData.instance.localPlayer.isReady = true;
            RemoveActionFromList();
        }
    }
}
