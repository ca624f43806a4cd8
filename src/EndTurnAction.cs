/*
 * Ends the current turn in one update. It reports how far the score gap moved and fires
 * GameManager.EndTurnEvent. It then hands the turn to the other side, advancing the round and
 * starting round effects, the opponent AI or the server timer as needed. In normal order the round
 * goes up when turn 2 ends, and with inverseTurnOrder it goes up when turn 1 ends. Past the last
 * round it moves both round indicators to point 9 instead of showing a turn banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndTurnAction : MoWAction
{
    public EndTurnAction()
    {
        playerControlled = false;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            int score1 = CardManager.instance.Player1Score();
            int score2 = CardManager.instance.Player2Score();
            int currentMoveDiff = score1 - score2;
            // auxValue holds the gap FactDrawAction records when it draws, so a gap of 12 now
            // against 5 then reports 7 points moved.
            int movedDiff = currentMoveDiff - PlayerData.instance.GetComponent<AchievementManager>().auxValue;
            PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Pt Move Fact", movedDiff);
            if (GameManager.instance.turn == 1)
            {
                GameManager.instance.EndTurnEvent(true);
            }
            else if (GameManager.instance.turn == 2)
            {
                GameManager.instance.EndTurnEvent(false);
            }
        
            if(origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions
                    .Remove(this);
            }
            GameManager.instance.phase = 0;

            if (!GameManager.instance.inverseTurnOrder)
            {
                if (GameManager.instance.turn == 1)
                {
                    // round < roundLimit + 1 is the same test as round <= roundLimit.
                    if (GameManager.instance.round < GameManager.instance.roundLimit + 1)
                    {
                        UIManager.instance.YourTurnSprt("Opponent Turn");
                    }
                    else
                    {
                        UIManager.instance.selfRoundInd.MoveToPoint(9);
                        UIManager.instance.oppRoundInd.MoveToPoint(9);
                    }
                    if (PlayerData.instance.oponentPlayer.isAI)
                    {
                        AIPlayerNew.instance.StartTurn();
                    }
                    CardManager.instance.DisableAllCardParticles();
                    // The turn switches to 2 only after the AI is started. Because the next check
                    // is an else-if, the turn value just set cannot also run the turn-2 branch in
                    // this call.
                    GameManager.instance.turn = 2;
                    RoundEffectManager.instance.StartTurn(2);
                }
                else if (GameManager.instance.turn == 2)
                {
                    // Turn 2 closes the round. The round advances before the banner check, so
                    // ending round 8 moves the indicators instead of showing the banner.
                    GameManager.instance.round++;
                    GameManager.instance.turn = 1;
                    RoundEffectManager.instance.StartTurn(1);
                    if (GameManager.instance.round < 9)
                    {
                        UIManager.instance.YourTurnSprt("Your Turn");
                        TimerManager.instance.StartTimerOnServer();
                    }
                    else
                    {
                        UIManager.instance.selfRoundInd.MoveToPoint(9);
                        UIManager.instance.oppRoundInd.MoveToPoint(9);
                    }
                }
            }
            else
            {
                // In inverse order, ending turn 2 passes play to turn 1 within the same round.
                if (GameManager.instance.turn == 2)
                {
                    GameManager.instance.turn = 1;
                    RoundEffectManager.instance.StartTurn(1);
                    if (GameManager.instance.round < GameManager.instance.roundLimit + 1)
                    {
                        UIManager.instance.YourTurnSprt("Your Turn");
                        TimerManager.instance.StartTimerOnServer();
                    }
                    else
                    {
                        UIManager.instance.selfRoundInd.MoveToPoint(9);
                        UIManager.instance.oppRoundInd.MoveToPoint(9);
                    }

                }else if(GameManager.instance.turn == 1)
                {
                    // This check uses the round before it is increased, so ending turn 1 of round
                    // 8 or later moves the indicators.
                    if (GameManager.instance.round < 8)
                    {
                        UIManager.instance.YourTurnSprt("Opponent Turn");
                        if (PlayerData.instance.oponentPlayer.isAI)
                        {
                            AIPlayerNew.instance.StartTurn();
                        }
                    }
                    else
                    {
                        UIManager.instance.selfRoundInd.MoveToPoint(9);
                        UIManager.instance.oppRoundInd.MoveToPoint(9);
                    }
                    GameManager.instance.round++;
                    CardManager.instance.DisableAllCardParticles();
                    GameManager.instance.turn = 2;
                    RoundEffectManager.instance.StartTurn(2);
                }
            }
        }
        // This sits outside the first-update block, so a gameManager-origin action is removed on
        // the same update it runs.
        if (origin == ActionOrigins.gameManager)
        {
            GameManager.instance.pendingActions.Remove(this);
        }
    }
}
