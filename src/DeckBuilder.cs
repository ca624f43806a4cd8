/*
 * Edits one deck at a time. NewDeck resets the deck for a faction and fills the collection pivot
 * with that faction's unlocked cards. AddCardToDeck and RemoveCardFromDeck move ids between the
 * deck list and the hidden or shown collection cards, then UpdateDeckSlots redraws the slots.
 * SaveDeck needs 20 cards, posts the deck and, on success, stores the server's copy and closes the
 * window. The highlight and draggable images are shared overlays driven through the Show, Hide and
 * Update methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The deck editor: the owned cards of a faction on the left, the deck's slots on the right. DeckBuilderCards are dragged
// from one side to the other (AddCardToDeck, RemoveCardFromDeck); a saved deck joins PlayerData.MowDecks.
public class DeckBuilder : MonoBehaviour
{
    public bool showingHighlightCollection;
    public bool showingHighlightDeck;

    [Header("Assets")]
    public GameObject window;
    public GameObject builderCardPrefab;
    public Transform collectionPivot;
    public DeckBuilderCard[] deckSlots;
    public InputField deckNameField;
    public Text deckCountTXT;

    [Header("Highlight")]
    public Image highLightDeck;
    public Image highLightCollection;
    public Image draggeableCard;

    public MowDeck deck;
    private List<DeckBuilderCard> collectionCards = new List<DeckBuilderCard>();
    /// <summary>
    /// This caps AddCardToDeck, is the minimum SaveDeck accepts, and is the denominator of the
    /// count text, e.g. "12/20".
    /// </summary>
    private const int deckSize = 20;

    public void NewDeck(int _faction)
    {
        // ID is not set here, so SaveDeckIE sends it as MowDeck leaves it.
        deck = new MowDeck();
        deck.deckName = string.Empty;
        deck.factions = (Factions)_faction;
        deck.factionCardsID = new List<string>();
        deckNameField.text = string.Empty;
        window.SetActive(true);

        // The previous faction's cards are cleared first so that reopening the builder does not
        // pile up duplicates.
        DestroyCollectionCards();
        foreach (FactionCard card in FactionArray(deck.factions))
        {
            // Locked cards of the faction are skipped, so only ids in unlockedCards appear.
            if (PlayerData.instance.unlockedCards.Contains(card.cardID))
            {
                DeckBuilderCard newCard = Instantiate(builderCardPrefab, collectionPivot).GetComponent<DeckBuilderCard>();
                newCard.UpdateID(card.cardID);
                // For example, faction alphaguard, rarity epic and name "Iron Wall" give
                // "FactionCardsArt/alphaguard/alphaguard_epic_IronWall".
                newCard.UpdateArtStyle(Resources.Load<Sprite>("FactionCardsArt/" + card.faction + "/" + card.faction + "_" + card.rarity + "_" + card.cardName.Replace(" ", string.Empty)));
                collectionCards.Add(newCard);
            }
        }
        UpdateDeckSlots();
    }

    public void CloseDeckBuilder()
    {
        DestroyCollectionCards();
        HideHighLightCollection();
        HideHighLightDeck();
        DropDraggeableCard();
        window.SetActive(false);
    }

    public void AddCardToDeck(DeckBuilderCard card)
    {
        // An id may appear in a deck at most once, and a repeated add is ignored without any
        // message.
        if (deck.factionCardsID.Contains(card.cardID))
        {
            return;
        }
        // Once the deck holds 20 cards, any further add is refused with a notification.
        if (deck.factionCardsID.Count >= deckSize)
        {
            NotificationManager.instance.CreateMessage("The deck already has " + deckSize + " cards");
            return;
        }
        deck.factionCardsID.Add(card.cardID);
        // The collection card is hidden rather than destroyed, so that RemoveCardFromDeck can show
        // it again.
        card.showing = false;
        card.gameObject.SetActive(false);
        UpdateDeckSlots();
    }

    public void RemoveCardFromDeck(DeckBuilderCard card)
    {
        // Remove drops only the first match, which is the only one because adds keep ids unique.
        // Every collection card with that id is then shown again.
        deck.factionCardsID.Remove(card.cardID);
        foreach (DeckBuilderCard collectionCard in collectionCards)
        {
            if (collectionCard.cardID == card.cardID)
            {
                collectionCard.showing = true;
                collectionCard.gameObject.SetActive(true);
            }
        }
        UpdateDeckSlots();
    }

    public void SaveDeck()
    {
        // Fewer than 20 cards fails with an alert, and AddCardToDeck never lets the count exceed
        // 20.
        if (deck.factionCardsID.Count < deckSize)
        {
            MowAlertManager.CreateAlert("ERROR", "A deck needs " + deckSize + " cards");
            return;
        }
        // An empty name field falls back to "New Deck".
        deck.deckName = deckNameField.text != string.Empty ? deckNameField.text : "New Deck";
        StartCoroutine(SaveDeckIE());
    }

    IEnumerator SaveDeckIE()
    {
        WWWForm form = new WWWForm();
        form.AddField("ID", deck.ID.ToString());
        form.AddField("deckName", deck.deckName);
        form.AddField("factions", ((int)deck.factions).ToString());
        // The cards go as comma-joined ids, e.g. "a1,b2,c3".
        form.AddField("cards", string.Join(",", deck.factionCardsID));

        WWW www = new WWW(NetworkManager.instance.databaseURL + "save_deck/" + PlayerData.instance.localPlayer.playerName, form);
        yield return www;
        if (www.error == null)
        {
            // The reply's first and last characters are dropped before parsing, so a reply such as
            // "[{...}]" parses as its single object. The parsed deck is added, not the local one.
            PlayerData.instance.MowDecks.Add(JsonUtility.FromJson<MowDeck>(www.text.Substring(1, www.text.Length - 2)));
            NotificationManager.instance.CreateMessage("Deck saved");
            // The window closes only on success, and on error the deck stays open unchanged.
            CloseDeckBuilder();
        }
        else
        {
            Debug.Log(www.error);
            NotificationManager.instance.CreateMessage("Unable to save the deck");
        }
    }

    // The deck's cards in its slots, in order; the slots left over are emptied.
    void UpdateDeckSlots()
    {
        // Slot i shows deck card i, so with 12 cards slots 0 to 11 are filled and the rest reset.
        for (int i = 0; i < deckSlots.Length; i++)
        {
            if (i < deck.factionCardsID.Count)
            {
                FactionCard card = PlayerData.instance.GetFactionCardFromID(deck.factionCardsID[i]);
                string faction = card.faction.ToString();
                string name = card.cardName.Replace(" ", string.Empty);
                deckSlots[i].gameObject.SetActive(true);
                deckSlots[i].UpdateID(card.cardID);
                deckSlots[i].cardPos = i;
                // Neutral cards use the shared "neutrals" folder and others their own faction's
                // folder, e.g. "MiniaturesDeckBuilder/alphaguard/mini_alphaguard_IronWall".
                if (card.rarity != Rarities.neutral)
                {
                    deckSlots[i].UpdateArtStyle(Resources.Load<Sprite>("MiniaturesDeckBuilder/" + faction + "/mini_" + faction + "_" + name));
                }
                else
                {
                    deckSlots[i].UpdateArtStyle(Resources.Load<Sprite>("MiniaturesDeckBuilder/neutrals/mini_neutral_" + name));
                }
            }
            else
            {
                deckSlots[i].ResetCard();
            }
        }
        deckCountTXT.text = deck.factionCardsID.Count + "/" + deckSize;
    }

    void DestroyCollectionCards()
    {
        foreach (DeckBuilderCard card in collectionCards)
        {
            Destroy(card.gameObject);
        }
        // A fresh list replaces the old one, so the destroyed cards are no longer referenced.
        collectionCards = new List<DeckBuilderCard>();
    }

    FactionCard[] FactionArray(Factions _faction)
    {
        // Any faction value other than the first three, dawnlight included, gets dawnlight's
        // cards.
        if (_faction == Factions.alphaguard)
        {
            return PlayerData.instance.alphaguardCards;
        }
        else if (_faction == Factions.razorcorp)
        {
            return PlayerData.instance.razorcorpCards;
        }
        else if (_faction == Factions.shadowcell)
        {
            return PlayerData.instance.shadowcellCards;
        }
        return PlayerData.instance.dawnlightCards;
    }

    public void ShowHighLightDeck(Sprite art)
    {
        highLightDeck.sprite = art;
        highLightDeck.gameObject.SetActive(true);
    }

    public void HideHighLightDeck()
    {
        highLightDeck.gameObject.SetActive(false);
    }

    public void UpdateHighLightDeckArt(Sprite art)
    {
        highLightDeck.sprite = art;
    }

    public void ShowHighLightCollection(Image image, Vector3 position)
    {
        // The flag is set and cleared together with the overlay's visibility.
        showingHighlightCollection = true;
        highLightCollection.sprite = image.sprite;
        highLightCollection.gameObject.SetActive(true);
    }

    public void HideHighLightCollection()
    {
        showingHighlightCollection = false;
        highLightCollection.gameObject.SetActive(false);
    }

    public void UpdateDraggeableCardArt(Sprite art)
    {
        draggeableCard.sprite = art;
        // Setting the art also shows the image, and DropDraggeableCard hides it again.
        draggeableCard.gameObject.SetActive(true);
    }

    public void UpdateDraggeableCardPos(Vector2 position)
    {
        draggeableCard.transform.position = position;
    }

    public void DropDraggeableCard()
    {
        draggeableCard.gameObject.SetActive(false);
    }
}
