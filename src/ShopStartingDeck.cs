/*
 * Shop entry for one faction's starter deck, named by deckToBuy. OnEnable hides the entry if the
 * player has already unlocked that deck, then takes the matching card id list from
 * StoreController. BuyItem opens a confirmation listing those cards, and RealBuy maps the deck
 * name to an IAPManager purchase call. BuyDollarItem waits for a network connection, then asks the
 * server to unlock the deck and hides the entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopStartingDeck : MonoBehaviour
{
    public string deckToBuy;
    public List<string> cards;
    public StoreController store;

    public void OnEnable()
    {
		for (int i = 0; i < PlayerData.instance.localPlayer.unlocked_decks.Count; i++)
		{
			if (PlayerData.instance.localPlayer.unlocked_decks[i] == deckToBuy)
			{
				// Deactivating does not end this method, so the card list below is still assigned.
				this.gameObject.SetActive(false);
				break;
			}
		}
        // Names must match exactly in lower case; any other name leaves cards as it was.
        if (deckToBuy == "alphaguard")
        {
            // cards now refers to the store's own list rather than a copy.
            cards = store.alphaguardCardsId;
        }
        else if (deckToBuy == "razorcorp")
        {
            cards = store.razorcorpCardsId;
        }
        else if (deckToBuy == "shadowcell")
        {
            cards = store.shadowcellCardsId;
        }
        else if (deckToBuy == "dawnlight")
        {
            cards = store.dawnlightCardsId;
        }

        
    }

    public void BuyItem()
    {
        // RealBuy is handed to the alert as its callback rather than called here.
        MowAlertManager.CreateStartingDeckBuyConfirmation("INCLUDED CARDS", cards, RealBuy);
    }

    public void RealBuy()
    {
        if (deckToBuy == "alphaguard")
        {
            IAPManager.instance.BuyAlphaStarterDeck(this);
        }
        else if (deckToBuy == "razorcorp")
        {
            IAPManager.instance.BuyRazorStarterDeck(this);
        }
        else if (deckToBuy == "shadowcell")
        {
            IAPManager.instance.BuyShadowStarterDeck(this);
        }
        else if (deckToBuy == "dawnlight")
        {
            IAPManager.instance.BuyDawnStarterDeck(this);
        }
    }

    public void BuyDollarItem()
    {
        StartCoroutine(_BuyDollarsItem());
        
    }

    IEnumerator _BuyDollarsItem()
    {
        Debug.Log("IsConnected: "+ NetworkManager.instance.isConnected);
        // Checks once per frame with no timeout. Unity stops the coroutine if this object is
        // deactivated before a connection is made.
        while(!NetworkManager.instance.isConnected)
        {
            yield return new WaitForEndOfFrame();
        }

        // isBuying is cleared before the unlock request is sent.
        IAPManager.instance.isBuying = false;

        Debug.Log("MANDO LA COMPRA AL SERVIDOR");
        NetworkManager.instance.UnlockStartingDeck(deckToBuy);
        this.gameObject.SetActive(false);
    }
}
