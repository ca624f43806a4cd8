using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The shop: the cards of each starter deck (shown before buying one), and the end of a purchase the server accepted.
public class StoreController : MonoBehaviour
{
    public List<string> alphaguardCardsId;
    public List<string> razorcorpCardsId;
    public List<string> shadowcellCardsId;
    public List<string> dawnlightCardsId;

    // The server took the price and gave the item: load the player's currency and packs again and show them.
    public void FinishBuy()
    {
        StartCoroutine(FinishBuyIE());
    }

    IEnumerator FinishBuyIE()
    {
        PlayerData.instance.hasLoadedStats = false;
        PlayerData.instance.GetPlayerStats();

        while (!PlayerData.instance.hasLoadedStats)
        {
            yield return null;
        }

        PlayerData.instance.UpdateDynamicsTxt();
    }
}
