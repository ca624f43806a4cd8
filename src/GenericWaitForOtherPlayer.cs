// Waits while the other player (the leader) picks who starts. Behaviour: the match issue.
public class GenericWaitForOtherPlayer : MoWAction
{
    public GenericWaitForOtherPlayer()
    {
    }

    public override void CustomUpdate()
    {
    }
}
