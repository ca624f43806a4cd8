// The leader picks who starts: opens the picker and ends when GameManager.PickTurnOrder sets timeCounter to -1.
public class TurnOrderPickAction : MoWAction
{
    public TurnOrderPickAction()
    {
        playerControlled = true;
    }

    public override void CustomUpdate()
    {
        // The first update opens the picker once; later updates only wait for timeCounter to drop
        // below zero.
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            TurnOrderPicker.instance.OpenWindow();
        }
        else if (GameManager.instance.timeCounter < 0)
        {
            RemoveActionFromList();
        }
    }
}
