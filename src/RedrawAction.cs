// The mulligan at the start of the match (reorder the top of the faction deck, then send ready). Behaviour: the match issue.
public class RedrawAction : MoWAction
{
    public RedrawAction()
    {
        playerControlled = true;
    }

    public override void CustomUpdate()
    {
    }
}
