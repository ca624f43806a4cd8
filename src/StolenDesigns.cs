/*
 * Queues a single faction draw that moves a card from the opponent to the local player, runs it to
 * completion, then finishes the card on the next empty-queue frame.
 */
using UnityEngine;

public class StolenDesigns : FactionCard
{
    int actionsLeft = 1;

    public StolenDesigns() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0) { actions[0].CustomUpdate(); }
        else
        {
            if (actionsLeft > 0)
            {
                actionsLeft--;
                actions.Add(new FactDrawRequest(PlayerData.instance.oponentPlayer.playerName, PlayerData.instance.localPlayer.playerName));
            }
            else { FinishAllCardActions(); }
        }
    }
}
