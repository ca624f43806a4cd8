// Waits until the opponent has sent "ready" (NetworkManager.OnOpponentIsReady sets oponentPlayer.isReady).
public class WaitForOpponentReady : MoWAction
{
    public WaitForOpponentReady()
    {
    }

    public override void CustomUpdate()
    {
        // The first update only assigns the origin, so the action ends on a later update even if
        // the opponent is already ready.
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
        }
        else if (PlayerData.instance.oponentPlayer.isReady)
        {
            RemoveActionFromList();
        }
    }
}
