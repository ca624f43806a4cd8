// faction is the same value as hand: the human path checks hand (FactionCard.cs), the AI checks faction (AINewFactDrawAction.cs), for the same cards.
public enum Place
{
    hand,
    row,
    faction = hand
}
