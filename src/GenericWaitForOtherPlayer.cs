// Waits while the other player (the leader) picks who starts: ends once the pick (a SelectedTurnOrderAction that
// PlayerData.handleActions queues behind it) has come.
public class GenericWaitForOtherPlayer : MoWAction
{
    public GenericWaitForOtherPlayer()
    {
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
        }
        else if (GameManager.instance.pendingActions.Count > 1)
        {
            RemoveActionFromList();
        }
    }
}
