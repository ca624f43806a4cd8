/*
 * Lets the player pick a card in the afterlife viewer; the choice comes back through revivedCard
 * or FinishSelection, and both close the viewer.
 */
using UnityEngine;

public class CommReviveSelect : MoWAction
{
    string buttonText = string.Empty;
    public CommunityCard revivedCard;
    public CommReviveSelect(string _buttonText="REVIVE")
    {
        playerControlled = true;
        processTicks = 1850;
        buttonText = _buttonText;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            AssignOrigin();
            // With an empty afterlife nothing opens. A faction-origin action drops itself, while
            // any other origin stays unstarted and checks again on the next update.
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                inProcess = true;
                AfterlifeViewerStateMachine.instance.OpenAfterlifeAction(buttonText);
                if (GameManager.instance.pendingActions.Count > 0)
                {

                }
            }
            else
            {
                if(origin == ActionOrigins.faction)
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
        else
        {
            // revivedCard is set outside this class; once it is set, the viewer is closed on every
            // later update.
            if (revivedCard != null)
            {
                AfterlifeViewerStateMachine.instance.CloseAfterlifeViewer();
            }
        }
    }
    public void FinishSelection()
    {
        AfterlifeViewerStateMachine.instance.CloseAfterlifeViewer();
        if (inProcess && (origin == ActionOrigins.faction))
        {
            FactionManager.instance.pendingFactionCards[0].actions
                        .Remove(this);
        }
    }
}
