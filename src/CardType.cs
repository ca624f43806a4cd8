/// <summary>
/// Whether a card is a community card or a faction card.
/// </summary>
public enum CardType
{
    community,
    faction
}
