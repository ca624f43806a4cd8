using System.Collections.Generic;
using UnityEngine;

// The shop: the cards of each starter deck (shown before buying one), and the end of a purchase the server accepted.
public class StoreController : MonoBehaviour
{
    public List<string> alphaguardCardsId;
    public List<string> razorcorpCardsId;
    public List<string> shadowcellCardsId;
    public List<string> dawnlightCardsId;

    // The server took the price and gave the item: load again what it changed (currency, packs and unlocked decks,
    // shown as they load; a starter deck's cards and the deck itself).
    public void FinishBuy()
    {
        PlayerData.instance.GetPlayerStats();
        PlayerData.instance.GetPlayerUnlockedCards();
        PlayerData.instance.GetPlayerDecks();
    }
}
