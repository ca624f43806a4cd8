/*
 * Draws a faction card from one player's deck into a hand and records the current score gap as the
 * baseline EndTurnAction later compares against. It then holds for a 40-tick delay before removing
 * itself from the list its origin points to.
 */
using UnityEngine;
public class FactDrawAction : MoWAction {
    string handOwner = string.Empty;
    string deckOwner = string.Empty;
    public FactDrawAction(string _deckOwner, string _handOwner)
    {
        handOwner = _handOwner;
        deckOwner = _deckOwner;
        playerControlled = false;
        processTicks = 40;
    }
    public override void CustomUpdate ()
    {

        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            MoWSoundManager.instance.PlayCardDrawnSound();
            int score1 = CardManager.instance.Player1Score();
            int score2 = CardManager.instance.Player2Score();
            int movedDiff = score1 - score2;
            PlayerData.instance.GetComponent<AchievementManager>().auxValue = movedDiff;
            // A gameManager-origin action times itself with GameManager.timeCounter rather than
            // its own processTicks.
            if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.timeCounter = processTicks;
            }

            FactionCard card = FactionManager.instance.DrawFaction(deckOwner, handOwner);

            // Only a local draw from the local deck, queued by GameManager, adds a FactPlayAction,
            // and the prompt is shown only on turn 1.
            if (origin == ActionOrigins.gameManager
                && handOwner == PlayerData.instance.localPlayer.playerName
                && deckOwner == PlayerData.instance.localPlayer.playerName)
            {
                GameManager.instance.pendingActions.Add(new FactPlayAction());

                if(GameManager.instance.turn == 1)
                    UIManager.instance.YourTurnSprt("Do your faction play");


            }
        }
        else
        {
            if(origin == ActionOrigins.gameManager)
            {
                GameManager.instance.timeCounter--;
                // Counts 40 down to -1, so the action leaves the queue on the 41st update after
                // the draw; the faction branch does the same with processTicks.
                if (GameManager.instance.timeCounter < 0)
                {
                    GameManager.instance.pendingActions.Remove(this);
                }
            }
            else if(origin == ActionOrigins.faction)
            {
                processTicks--;
                if (processTicks < 0)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}
