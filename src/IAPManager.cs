using UnityEngine;

// Real-money purchases of starter decks (store stand-in: never paid). Behaviour: the shop issue.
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
    }

    public void BuyRazorStarterDeck(ShopStartingDeck deck)
    {
    }

    public void BuyShadowStarterDeck(ShopStartingDeck deck)
    {
    }

    public void BuyDawnStarterDeck(ShopStartingDeck deck)
    {
    }
}
