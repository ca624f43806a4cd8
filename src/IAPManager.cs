using UnityEngine;
using UnityEngine.Purchasing;

// Real-money purchases of the starter decks through the platform's store; a paid purchase goes on to the shop's
// item (ShopStartingDeck.BuyDollarItem), which asks the game's server to unlock the deck.
public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    public bool isBuying;

    void Awake()
    {
        instance = this;
    }

    public void BuyAlphaStarterDeck(ShopStartingDeck deck)
    {
        Buy(deck, "alphaguard_starter_deck");
    }

    public void BuyRazorStarterDeck(ShopStartingDeck deck)
    {
        Buy(deck, "razorcorp_starter_deck");
    }

    public void BuyShadowStarterDeck(ShopStartingDeck deck)
    {
        Buy(deck, "shadowcell_starter_deck");
    }

    public void BuyDawnStarterDeck(ShopStartingDeck deck)
    {
        Buy(deck, "dawnlight_starter_deck");
    }

    void Buy(ShopStartingDeck deck, string productId)
    {
        isBuying = true;

        if (Store.Purchase(productId))
        {
            deck.BuyDollarItem(); // clears isBuying once the server is asked
        }
        else
        {
            isBuying = false;
            MowAlertManager.CreateAlert("PURCHASE FAILED", "The store did not complete the payment.");
        }
    }
}
