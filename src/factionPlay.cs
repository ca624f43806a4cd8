/*
 * Copies a FactionCard's short ID, name, faction and rarity into strings; the constructor leaves
 * factionScore at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class factionPlay
{
    public string id;
    public string cardName;
    public string faction;
    public string rarity;

    //operational
    public int factionScore;

    public factionPlay(FactionCard _faction)
    {
        Debug.Log("new factionPlay with faction card:" + _faction);
        // Substring throws unless cardID has at least eight characters.
        id = _faction.cardID.Substring(0, 8);
        cardName = _faction.cardName;
        faction = _faction.faction.ToString();
        rarity = _faction.rarity.ToString();
    }
}
