// Stands at the head of FactionManager.pendingFactionCards during the opponent's turn; while active it runs the actions of the card the opponent plays.
public class EmptyFactionCard : FactionCard
{
    public bool active;

    public override void CustomUpdate()
    {
        if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
    }
}
