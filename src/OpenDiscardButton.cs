/*
 * Button handlers for the discard viewer. Opening shows either the local or the opponent discard
 * pile, chosen by opponentButton and passed by player name.
 */
using UnityEngine;

using UnityEngine.UI;

public class OpenDiscardButton : MonoBehaviour
{
    public bool opponentButton;

    public void CloseDiscard()
    {
        MoWSoundManager.instance.PlayMenuSelectSound();
        FactionCardScrollView.instance.Close();
    }

    public void OpenDiscard()
    {
        MoWAction tempMoWAction = GameManager.instance.GetCurrentAction();

        // Opening is blocked while the current action is a SelectFromHand, and does nothing when
        // the chosen pile is empty.
        if (tempMoWAction == null || tempMoWAction.GetType() != typeof(SelectFromHand))
        {
            if (opponentButton)
            {
                if (FactionManager.instance.p2Discard.Count > 0)
                {
                    FactionCardScrollView.instance.OpenDiscard(PlayerData.instance.oponentPlayer.playerName, false, string.Empty);
                }
            }
            else
            {
                if (FactionManager.instance.p1Discard.Count > 0)
                {
                    FactionCardScrollView.instance.OpenDiscard(PlayerData.instance.localPlayer.playerName, false, string.Empty);
                }
            }
        }
    }
}
