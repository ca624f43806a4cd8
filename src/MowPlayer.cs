/*
 * Serializable player record: profile, cards, progression, currencies and match state flags.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MowPlayer
{
	public int ID;
	public string playerName;
	public int playerAvatar;

	public string[] cards;
	public string[] first_deck;
	public List<string> unlocked_decks;

	public string faction;
	public int mmr;
	public int level;
	public int experience;
	public int common_currency;
	public int premium_currency;
	public int packages;

	public string room;
	/// <summary>
	/// Kept out of the Unity Inspector while still serialized as a public field.
	/// </summary>
	[HideInInspector] public string redrawCards;
	public bool hasLoaded;
	public bool isReady;
	public bool isAI;
}
