// factionCard is the same value as faction (GMAction.cs, CommPlaceOnTopDeck.cs, AINewCommMove.cs mean the faction card list).
public enum ActionOrigins
{
    gameManager,
    faction,
    roundEffect,
    other,
    factionCard = faction
}
