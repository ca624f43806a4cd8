/*
 * Plain serializable record describing a deck by ID, name, faction and card IDs.
 */
using System.Collections.Generic;

[System.Serializable]
public class MowDeck
{
	public int ID;
	public string deckName;
	public Factions factions;
	public List<string> factionCardsID;
}
