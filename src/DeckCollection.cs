/*
 * Runs the card collection screen: it fetches which of a faction's cards the player owns, builds
 * one grid card per faction card, and lets the player enlarge a card to create or extract it for
 * premium currency. LoadFactionCards starts LoadCardsIE, which parses the server reply, sorts the
 * local faction card array into unlocked and locked lists by rarity with FillLists, and rebuilds
 * the grid with InstantiateCards. The rarity filter (factionFilter) and the owned-only toggle
 * (showingAvailables) are shared state read by ApplyFactionFilter and UpdateAvailableCards
 * whenever the grid is rebuilt or a card changes. Create and extract go through a confirmation
 * alert and then update the UI before the web request returns. If the request fails, ExtractCard
 * or CreateCard puts the card back the way it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeckCollection : MonoBehaviour {
    /// <summary>
    /// Set by ShowHighLightCollection from the highlighted card's rarity and lock state, and later
    /// read by BuyOrDestroyCardConfirmation and by ExtractCard or CreateCard as the amount to
    /// charge or refund. Example: a locked epic sets 200, and an unlocked epic sets 20.
    /// </summary>
    private int priceToCreateOrDestroy;
    /// <summary>
    /// Target type for JsonUtility when parsing the card detail reply in LoadCardLore; only the
    /// story field is read from it.
    /// </summary>
    private class FactionCardCollection {
        public string story;
    }
    

    /// <summary>
    /// When true, the grid hides locked cards. Changed through SwitchShowingAvailable and reset to
    /// false by CloseCollections.
    /// </summary>
    [Header("Properties")]
    private bool showingAvailables;
    /// <summary>
    /// Rarity filter index: 0 shows all, 1 legendary, 2 epic, 3 action, 4 neutral. Any other value
    /// falls back to action in both filter methods.
    /// </summary>
    private int factionFilter;

    [Header("Assets")]
    public GameObject loreLoading;
    public Text cardLore;
    public GameObject loreObj;
    public GameObject cardPrefab;
    public GameObject communityCard;
    public Material grayMaterial;
    public Material normalMaterial;
    public Transform cardSelectorPivot;
    public Image actualFactionImage;
    public Sprite[] factionLogos;
    public GameObject loadingScreen;
    public ObjectMovement indicator;
    public ObjectMovement topBarFaction;
    public ObjectMovement topBarCommunity;
    public Text extractOrCreateTXT;
    public Text actionsTXT;

    [Header("Highlight")]
    public Image highLightCard;
    public GameObject highLightFront;
    /// <summary>
    /// Tint of the grid image that is currently enlarged. FinalPosition puts this tint back on that
    /// image when the enlarged copy returns, so create and extract overwrite it to match the new
    /// lock state.
    /// </summary>
    private Color highlightColor;
    public GameObject extractButton;
    public GameObject cantExtractButton;
    /// <summary>
    /// The grid image whose alpha was set to zero while its enlarged copy is shown.
    /// </summary>
    [HideInInspector] public Image ActualHighlightedCard;
    public CollectionsCard ActualCollectionsCard;
    public ObjectMovement highlightData;

    public RectTransform centerPivot;

    public AlphaFade backgroundFade;

    /// <summary>
    /// Blocks a second ShowHighLightCollection until FinalPosition sees the enlarged card arrive
    /// back at point 0.
    /// </summary>
    public bool showingHighlightCard;
    /// <summary>
    /// True from a confirmed create or extract until the next FinalPosition callback. While it is
    /// set, highlight, hide and confirmation requests are ignored, and only
    /// FinishCreatingOrDisolveAnim can close the enlarged view.
    /// </summary>
    public bool creatingOrDestroyingCard;

    public ScrollRect scrollRect;

    /// <summary>
    /// Filled by FillLists for the faction being loaded. InstantiateCards reads them in rarity
    /// order: unlocked first, then locked.
    /// </summary>
    private List<FactionCard> unlockedLegendaries;
    private List<FactionCard> unlockedEpics;
    private List<FactionCard> unlockedActions;
    private List<FactionCard> unlockedNeutrals;

    private List<FactionCard> lockedLegendaries;
    private List<FactionCard> lockedEpics;
    private List<FactionCard> lockedActions;
    private List<FactionCard> lockedNeutrals;

    /// <summary>
    /// Every grid card built by InstantiateCards, in build order. The filter methods show or hide
    /// cards through each card's myGameObject.
    /// </summary>
    private List<CollectionsCard> allFactionCards;
    private List<CanvasCommCardDesigner> allCommunityCards;

    /// <summary>
    /// Tracks which top-bar state is showing, so the bars only move when the view actually switches
    /// between factions and community cards.
    /// </summary>
    private bool showingFactions = true;

    /// <summary>
    /// The subscription is paired with the removal in OnDisable, so FinalPosition is not registered
    /// twice after the object is enabled again.
    /// </summary>
    void OnEnable() {
        highLightCard.GetComponent<ObjectMovement>().OnFinalPosition += FinalPosition;
    }

    void OnDisable() {
        highLightCard.GetComponent<ObjectMovement>().OnFinalPosition -= FinalPosition;
    }

    /// <summary>
    /// Frees assets left from the previous visit, shows the panel held in child 0, and always opens
    /// on faction index 0.
    /// </summary>
    public void OpenCollections() {
        Resources.UnloadUnusedAssets();
        transform.GetChild(0).gameObject.SetActive(true);
        LoadFactionCards(0);
    }

    /// <summary>
    /// Destroys both grids and resets the owned-only toggle and the filter, so the next visit
    /// starts unfiltered.
    /// </summary>
    public void CloseCollections() {
        transform.GetChild(0).gameObject.SetActive(false);
        DestroyFactionCards();
        DestroyCommunityCards();

        if (showingAvailables) {
            SwitchShowingAvailable(false);
        }
        // The grid list is empty at this point, so this call only resets factionFilter and moves
        // the filter indicator back to "all".
        ApplyFactionFilter(0);
    }

    /// <summary>
    /// Does nothing if the community view is already showing, which avoids rebuilding it on
    /// repeated taps.
    /// </summary>
    public void ShowCommunityCards() {
        if (showingFactions) {
            topBarFaction.MoveToPoint(1);
            topBarCommunity.MoveToPoint(1);
            showingFactions = false;
            LoadCommunityCards();
        }
    }

    /// <summary>
    /// Builds one community card per entry in PlayerData.communityCards, after clearing both grids
    /// so the two views never share the same pivot.
    /// </summary>
    void LoadCommunityCards() {
        DestroyFactionCards();
        DestroyCommunityCards();
        allCommunityCards = new List<CanvasCommCardDesigner>();
        // Logo slot 0 belongs to the community view; the faction logos start at 1.
        actualFactionImage.sprite = factionLogos[0];
        for (int i = 0; i < PlayerData.instance.communityCards.Length; i++) {
            GameObject newCard = Instantiate(communityCard, cardSelectorPivot);
            newCard.SetActive(true);
            CanvasCommCardDesigner cacd = newCard.GetComponent<CanvasCommCardDesigner>();
            cacd.BuildCard(PlayerData.instance.communityCards[i]);
            allCommunityCards.Add(cacd);
        }
    }

    /// <summary>
    /// Maps the faction index to a faction: 0 alphaguard, 1 razorcorp, 2 shadowcell, 3 dawnlight.
    /// Any other index updates the logo but starts no load.
    /// </summary>
    public void LoadFactionCards(int _faction) {
        if (!showingFactions) {
            topBarFaction.MoveToPoint(0);
            topBarCommunity.MoveToPoint(0);
            showingFactions = true;
        }
        // The logo is offset by one because slot 0 is the community logo, but factionColors uses
        // the index directly. For example, faction 2 shows logo 3 and colour 2.
        actualFactionImage.sprite = factionLogos[_faction + 1];
        actionsTXT.color = PlayerData.instance.factionColors[_faction];
        

        if (_faction == 0) {
            StartCoroutine(LoadCardsIE(Factions.alphaguard));
        } else if (_faction == 1) {
            StartCoroutine(LoadCardsIE(Factions.razorcorp));
        } else if (_faction == 2) {
            StartCoroutine(LoadCardsIE(Factions.shadowcell));
        } else if (_faction == 3) {
            StartCoroutine(LoadCardsIE(Factions.dawnlight));
        }
    }

    /// <summary>
    /// Coroutine that shows the loading screen, requests the player's unlocked card IDs for the
    /// faction, sorts that faction's cards into the eight lists and rebuilds the grid. The loading
    /// screen is hidden after both success and failure.
    /// </summary>
    public IEnumerator LoadCardsIE(Factions _faction) {
        loadingScreen.SetActive(true);

        // Scrolls the grid back to the top-left before new cards arrive.
        scrollRect.normalizedPosition = new Vector3(0, 1);

        // The request path is the database URL, then "unlocked_cards/", the player name and the
        // faction enum name, for example ".../unlocked_cards/<player>/alphaguard".
        WWW www = new WWW(NetworkManager.instance.databaseURL + "unlocked_cards/" + PlayerData.instance.localPlayer.playerName + "/" + _faction.ToString());
        yield return www;
        if (www.error == null) {
            // Drops the first and last character of the reply and parses what remains as a single
            // object.
            string json = www.text.Substring(0, www.text.Length - 1);
            json = json.Remove(0, 1);

            unlockedLegendaries = new List<FactionCard>();
            unlockedEpics = new List<FactionCard>();
            unlockedActions = new List<FactionCard>();
            unlockedNeutrals = new List<FactionCard>();

            lockedLegendaries = new List<FactionCard>();
            lockedEpics = new List<FactionCard>();
            lockedActions = new List<FactionCard>();
            lockedNeutrals = new List<FactionCard>();

            // If nothing remains after trimming, cards stays a default PlayerCards with null
            // fields. All four ID arrays then stay empty and every card of the faction is treated
            // as locked.
            PlayerCards cards = new PlayerCards();
            if (json != string.Empty) {
                cards = JsonUtility.FromJson<PlayerCards>(json);
            }

            // Each rarity field is a comma-separated list of card IDs. For example, "a1,a2"
            // becomes ["a1","a2"], which FillLists matches exactly against cardID.
            string[] legendaryStr = new string[0];
            string[] epicStr = new string[0];
            string[] actionStr = new string[0];
            string[] neutralStr = new string[0];
            if (cards.legendaries != null) {
                legendaryStr = cards.legendaries.Split(',');
            }
            if (cards.epics != null) {
                epicStr = cards.epics.Split(',');
            }
            if (cards.actions != null) {
                actionStr = cards.actions.Split(',');
            }
            if (cards.neutrals != null) {
                neutralStr = cards.neutrals.Split(',');
            }

            // Picks the local card array that matches the faction. It must match the _faction
            // passed to InstantiateCards, because that value also forms the art folder path.
            if (_faction == Factions.alphaguard) {
                FillLists(legendaryStr, epicStr, actionStr, neutralStr, PlayerData.instance.alphaguardCards);
            } else if (_faction == Factions.razorcorp) {
                FillLists(legendaryStr, epicStr, actionStr, neutralStr, PlayerData.instance.razorcorpCards);
            } else if (_faction == Factions.dawnlight) {
                FillLists(legendaryStr, epicStr, actionStr, neutralStr, PlayerData.instance.dawnlightCards);
            } else if (_faction == Factions.shadowcell) {
                FillLists(legendaryStr, epicStr, actionStr, neutralStr, PlayerData.instance.shadowcellCards);
            }

            // Runs only on success; after a failed request the previous grid stays in place.
            InstantiateCards(_faction);
        } else {
            Debug.Log(www.error);
            NotificationManager.instance.CreateMessage("Unable to get friend list");
        }

        // Reached on both paths, because the coroutine does not return early on error.
        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// Enlarges a grid card: it hides the grid image and animates a copy from the card's position
    /// (_pos) to centerPivot. It also sets the create or extract label and price, and starts
    /// loading the card's lore. Ignored while a card is already enlarged or a create or extract is
    /// running.
    /// </summary>
    public void ShowHighLightCollection(Image actualImage, Vector3 _pos, CollectionsCard _card) {
        if (!showingHighlightCard && !creatingOrDestroyingCard) {
            // Linear search of the player's first deck. A card found there gets the "can't
            // extract" button instead of the extract button.
            bool existInFirsDeck = false;
            for (int i = 0; i < PlayerData.instance.localPlayer.first_deck.Length; i++) {
                Debug.Log(_card.cardID + " | " + PlayerData.instance.localPlayer.first_deck[i]);
                if (PlayerData.instance.localPlayer.first_deck[i] == _card.cardID) {
                    existInFirsDeck = true;
                    break;
                }
            }

            if (existInFirsDeck) {
                extractButton.SetActive(false);
                cantExtractButton.SetActive(true);
            } else {
                extractButton.SetActive(true);
                cantExtractButton.SetActive(false);
            }
            // Stops scroll inertia so the grid does not drift under the enlarged card.
            scrollRect.StopMovement();
            ObjectMovement om = highLightCard.GetComponent<ObjectMovement>();
            ObjectScaling os = highLightCard.GetComponent<ObjectScaling>();
            // Point 0 is the card's spot in the grid and point 1 is the centre.
            // HideHighLightCollection later moves back to point 0, which triggers FinalPosition.
            om.objectPositions[0].finalPos = _pos;
            om.objectPositions[1].finalPos = centerPivot.position;
            highlightColor = actualImage.color;
            // The grid image is made fully transparent, with its tint saved in highlightColor, so
            // only the enlarged copy is visible. FinalPosition restores it.
            actualImage.color = new Color(actualImage.color.r, actualImage.color.g, actualImage.color.b, 0);
            ActualHighlightedCard = actualImage;
            ActualCollectionsCard = _card;
            highLightCard.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            highLightCard.sprite = actualImage.sprite;
            highLightCard.transform.position = _pos;
            highLightCard.color = highlightColor;
            om.MoveToPoint(1);
            os.MoveToPoint(1);
            // The background blocks raycasts while the card is enlarged, so the grid behind it
            // can't be tapped. The hide methods turn this off again.
            backgroundFade.GetComponent<Image>().raycastTarget = true;
            backgroundFade.TurnOnAlpha();
            // Turning the data panel off and on again restarts it before it moves in.
            highlightData.gameObject.SetActive(false);
            highlightData.gameObject.SetActive(true);
            highlightData.MoveToPoint(1);
            showingHighlightCard = true;

            // The price is a cost when the card is locked and a refund when it is unlocked.
            // Refunds are a tenth of the cost: action 50/5, neutral 100/10, epic 200/20, legendary
            // 400/40. A rarity outside these four leaves the label and the price from the previous
            // highlight.
            if (!ActualCollectionsCard.unlocked) {
                if (ActualCollectionsCard.rarity == Rarities.action) {
                    extractOrCreateTXT.text = "Create -50";
                    priceToCreateOrDestroy = 50;
                } else if (ActualCollectionsCard.rarity == Rarities.neutral) {
                    extractOrCreateTXT.text = "Create -100";
                    priceToCreateOrDestroy = 100;
                } else if (ActualCollectionsCard.rarity == Rarities.epic) {
                    extractOrCreateTXT.text = "Create -200";
                    priceToCreateOrDestroy = 200;
                } else if (ActualCollectionsCard.rarity == Rarities.legendary) {
                    extractOrCreateTXT.text = "Create -400";
                    priceToCreateOrDestroy = 400;
                }
            } else {
                if (ActualCollectionsCard.rarity == Rarities.action) {
                    extractOrCreateTXT.text = "Extract +5";
                    priceToCreateOrDestroy = 5;
                } else if (ActualCollectionsCard.rarity == Rarities.neutral) {
                    extractOrCreateTXT.text = "Extract +10";
                    priceToCreateOrDestroy = 10;
                } else if (ActualCollectionsCard.rarity == Rarities.epic) {
                    extractOrCreateTXT.text = "Extract +20";
                    priceToCreateOrDestroy = 20;
                } else if (ActualCollectionsCard.rarity == Rarities.legendary) {
                    extractOrCreateTXT.text = "Extract +40";
                    priceToCreateOrDestroy = 40;
                }
            }

            // The shader's _GrayScale value of 1 greys out the enlarged copy of a locked card.
            if (_card.unlocked) {
                highLightCard.material.SetFloat("_GrayScale", 0);
            } else {
                highLightCard.material.SetFloat("_GrayScale", 1);
            }
            

            StartCoroutine(LoadCardLore(_card.cardID));
        }
    }

    /// <summary>
    /// Callback from the enlarged card's ObjectMovement. Point 0 means the card is back in the
    /// grid, so the grid image gets its saved tint back and the copy becomes invisible. Any arrival
    /// also ends a pending create or extract and re-applies the owned-only filter, because the
    /// card's lock state has changed.
    /// </summary>
    public void FinalPosition(int _position) {
        if (_position == 0) {
            if (ActualHighlightedCard != null) {
                ActualHighlightedCard.color = highlightColor;
            }
            if (highLightCard != null) {
                highLightCard.color = new Color(1, 1, 1, 0);
            }
            showingHighlightCard = false;
        }
        // This runs for any point, so arriving at the centre (point 1) after a confirmation also
        // clears the flag.
        if (creatingOrDestroyingCard) {
            creatingOrDestroyingCard = false;
            UpdateAvailableCards();
        }
    }

    /// <summary>
    /// Called from the confirmation alert. It flips the highlighted card's lock state in the UI
    /// immediately, then sends the request. The highLightFront overlay shows the card in its old
    /// state so HighLightCollectionUnlocker can play the change over the enlarged copy.
    /// </summary>
    public void BuyOrDestroyCardConfirmation() {
        if (!creatingOrDestroyingCard) {
            // The overlay is placed on the enlarged card and uses the same sprite, so the
            // transition lines up with it.
            highLightFront.transform.position = highLightCard.transform.position;
            highLightFront.SetActive(true);
            highLightFront.GetComponent<Image>().sprite = highLightCard.sprite;
            HighLightCollectionUnlocker hlcu = highLightFront.GetComponent<HighLightCollectionUnlocker>();
            // Extract: the overlay starts at full colour over a now-grey copy, so turning it off
            // leaves the greyed card showing.
            if (ActualCollectionsCard.unlocked) {
                StartCoroutine(ExtractCard(ActualCollectionsCard.cardID));
                creatingOrDestroyingCard = true;
                highlightData.MoveToPoint(0);
                // The lock state changes before the server replies. ExtractCard reverts it if the
                // request fails.
                ActualCollectionsCard.unlocked = false;
                ActualCollectionsCard.GetComponent<Image>().material = grayMaterial;
                // highlightColor is set to grey so that FinalPosition tints the grid image grey
                // when the enlarged card returns.
                highlightColor = new Color(0.5f, 0.5f, 0.5f, 1);
                highLightCard.color = new Color(0.5f, 0.5f, 0.5f, 1);
                highLightFront.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                hlcu.JumpToFullOn();
                hlcu.TurnOffGrayScale();
                hlcu.TurnOff();
                highLightCard.material.SetFloat("_GrayScale", 1);
            } else if (!ActualCollectionsCard.unlocked) {
                // Create needs at least the price in premium currency. With 150 and a locked epic
                // (200), the alert below is shown and nothing changes.
                if (PlayerData.instance.localPlayer.premium_currency >= priceToCreateOrDestroy) {
                    StartCoroutine(CreateCard(ActualCollectionsCard.cardID));
                    creatingOrDestroyingCard = true;
                    highlightData.MoveToPoint(0);
                    ActualCollectionsCard.unlocked = true;
                    ActualCollectionsCard.GetComponent<Image>().material = normalMaterial;
                    highlightColor = new Color(1, 1, 1, 1);
                    highLightCard.color = new Color(1, 1, 1, 1);
                    highLightFront.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                    hlcu.JumpToFullOff();
                    hlcu.TurnOnGrayScale();
                    hlcu.TurnOff();
                    highLightCard.material.SetFloat("_GrayScale", 0);
                } else {
                    // No state has changed here, so the enlarged card stays open and can still be
                    // closed normally.
                    MowAlertManager.CreateAlert("ERROR", "Not enough DNA to create this card");
                }
            }
        }
    }

    /// <summary>
    /// Only asks for confirmation; the real work happens in BuyOrDestroyCardConfirmation once the
    /// player accepts.
    /// </summary>
    public void BuyOrDestroyCard() {
        if (ActualCollectionsCard.unlocked) {
            MowAlertManager.CreateConfirmationAlert("ALERT", "Are you sure you want to Extract this card?", BuyOrDestroyCardConfirmation);
        } else {
            MowAlertManager.CreateConfirmationAlert("ALERT", "Are you sure you want to Create this card?", BuyOrDestroyCardConfirmation);
        }
    }

    /// <summary>
    /// Coroutine that posts the extract request. On failure it puts the card back to unlocked. On
    /// success it removes the ID from local data and refunds the price.
    /// </summary>
    IEnumerator ExtractCard(string _cardID) {
        Debug.Log("EXTRACT CARD: " + _cardID);
        // Holds on to the card in case the user highlights another card while the request is in
        // flight, so a failure reverts the right card.
        CollectionsCard card = ActualCollectionsCard;
        UnityWebRequest www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "extract/" + PlayerData.instance.localPlayer.playerName + "/" + _cardID, _cardID);
        yield return www.SendWebRequest();
        // Network and HTTP errors are handled the same way: the card is unlocked, normal material
        // and full colour again.
        if (www.isNetworkError || www.isHttpError) {
            Debug.Log(www.error);
            if (card != null) {
                card.unlocked = true;
                card.GetComponent<Image>().material = normalMaterial;
                card.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                // highlightColor is only updated if the same card is still the current one, so
                // another card's saved tint is left alone.
                if (card == ActualCollectionsCard) {
                    highlightColor = new Color(1, 1, 1, 1);
                }
                UpdateAvailableCards();
            }
            NotificationManager.instance.CreateMessage("Unable to extract card");
        } else {
            // Updates the local copy of the player's cards to match the server.
            PlayerData.instance.unlockedCards.Remove(_cardID);

            // In each deck, every pass of the inner loop calls Remove, which deletes the first
            // entry equal to the extracted ID, if there is one.
            for (int i = 0; i < PlayerData.instance.MowDecks.Count; i++) {
                for (int j = 0; j < PlayerData.instance.MowDecks[i].factionCardsID.Count; j++) {
                    PlayerData.instance.MowDecks[i].factionCardsID.Remove(_cardID);
                }
            }
            // Refunds the price chosen at highlight time. For example, 100 currency plus an
            // extracted legendary (40) gives 140.
            PlayerData.instance.localPlayer.premium_currency += priceToCreateOrDestroy;
            PlayerData.instance.UpdateDynamicsTxt();
            Debug.Log("Card Extracted");
        }
    }

    /// <summary>
    /// Mirror of ExtractCard. A failure puts the card back to locked and grey. A success adds the
    /// ID to the local cards and charges the price, for example 500 minus 400 for a legendary
    /// leaves 100.
    /// </summary>
    IEnumerator CreateCard(string _cardID) {
        Debug.Log("CREATE CARD: " + _cardID);
        // Captured before the request so a failure reverts this card even if the highlight has
        // moved on.
        CollectionsCard card = ActualCollectionsCard;
        UnityWebRequest www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "create/" + PlayerData.instance.localPlayer.playerName + "/" + _cardID, _cardID);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError) {
            Debug.Log(www.error);
            if (card != null) {
                card.unlocked = false;
                card.GetComponent<Image>().material = grayMaterial;
                card.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                if (card == ActualCollectionsCard) {
                    highlightColor = new Color(0.5f, 0.5f, 0.5f, 1);
                }
                UpdateAvailableCards();
            }
            NotificationManager.instance.CreateMessage("Unable to create card");
        } else {
            // Currency is only charged here, after the server accepts the request; the earlier
            // check only compares the balances.
            PlayerData.instance.unlockedCards.Add(_cardID);
            PlayerData.instance.localPlayer.premium_currency -= priceToCreateOrDestroy;
            PlayerData.instance.UpdateDynamicsTxt();
            Debug.Log("Card Created");
        }
    }

    /// <summary>
    /// Sends the enlarged card and the data panel back to point 0 and clears the background fade
    /// and raycast block. Arriving at point 0 runs FinalPosition, which restores the grid image.
    /// Ignored while a create or extract is running.
    /// </summary>
    public void HideHighLightCollection() {
        if (!creatingOrDestroyingCard) {
            ObjectMovement om = highLightCard.GetComponent<ObjectMovement>();
            ObjectScaling os = highLightCard.GetComponent<ObjectScaling>();
            om.MoveToPoint(0);
            os.MoveToPoint(0);
            highlightData.MoveToPoint(0);
            backgroundFade.activeRaycast = false;
            backgroundFade.TurnOffAlpha();
            backgroundFade.GetComponent<Image>().raycastTarget = false;
        }
    }

    /// <summary>
    /// Same close sequence as HideHighLightCollection, but it only runs while a create or extract
    /// is pending, so the change animation can close the view.
    /// </summary>
    public void FinishCreatingOrDisolveAnim() {
        if (creatingOrDestroyingCard) {
            ObjectMovement om = highLightCard.GetComponent<ObjectMovement>();
            ObjectScaling os = highLightCard.GetComponent<ObjectScaling>();
            om.MoveToPoint(0);
            os.MoveToPoint(0);
            highlightData.MoveToPoint(0);
            backgroundFade.activeRaycast = false;
            backgroundFade.TurnOffAlpha();
            backgroundFade.GetComponent<Image>().raycastTarget = false;
        }
    }

    /// <summary>
    /// Sorts each card of the faction array into the unlocked or locked list of its rarity. A card
    /// is unlocked when its cardID appears in that rarity's ID array. Each card is compared only
    /// against the IDs of its own rarity, so an ID listed under the wrong rarity leaves the card
    /// locked.
    /// </summary>
    public void FillLists(string[] legendaryStr, string[] epicStr, string[] actionStr, string[] neutralStr, FactionCard[] factionArray) {
        for (int i = 0; i < factionArray.Length; i++) {
            // The matching is a linear scan per card, so the cost grows with the number of cards
            // times the number of owned IDs.
            switch (factionArray[i].rarity) {
                case Rarities.legendary:
                    bool addedToLegendary = false;
                    for (int j = 0; j < legendaryStr.Length; j++) {
                        if (factionArray[i].cardID == legendaryStr[j]) {
                            addedToLegendary = true;
                            unlockedLegendaries.Add(factionArray[i]);
                            break;
                        }
                    }
                    if (!addedToLegendary) {
                        lockedLegendaries.Add(factionArray[i]);
                    }
                    break;

                case Rarities.epic:
                    bool addedToEpic = false;
                    for (int j = 0; j < epicStr.Length; j++) {
                        if (factionArray[i].cardID == epicStr[j]) {
                            addedToEpic = true;
                            unlockedEpics.Add(factionArray[i]);
                            break;
                        }
                    }
                    if (!addedToEpic) {
                        lockedEpics.Add(factionArray[i]);
                    }
                    break;

                case Rarities.action:
                    bool addedToAction = false;
                    for (int j = 0; j < actionStr.Length; j++) {
                        if (factionArray[i].cardID == actionStr[j]) {
                            addedToAction = true;
                            unlockedActions.Add(factionArray[i]);
                            break;
                        }
                    }
                    if (!addedToAction) {
                        lockedActions.Add(factionArray[i]);
                    }
                    break;

                case Rarities.neutral:
                    bool addedToNeutral = false;
                    for (int j = 0; j < neutralStr.Length; j++) {
                        if (factionArray[i].cardID == neutralStr[j]) {
                            addedToNeutral = true;
                            unlockedNeutrals.Add(factionArray[i]);
                            break;
                        }
                    }
                    if (!addedToNeutral) {
                        lockedNeutrals.Add(factionArray[i]);
                    }
                    break;
                // Cards with a rarity other than these four go into no list and never appear in
                // the grid.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Stores the filter and moves the tab indicator. It then sets each card's visibility to match
    /// both the rarity and, when owned-only is on, the lock state.
    /// </summary>
    public void ApplyFactionFilter(int _filter) {
        factionFilter = _filter;
        indicator.MoveToPoint(_filter);
        if (_filter == 0) {
            for (int i = 0; i < allFactionCards.Count; i++) {
                if (!showingAvailables) {
                    allFactionCards[i].myGameObject.SetActive(true);
                } else {
                    if (allFactionCards[i].unlocked) {
                        allFactionCards[i].myGameObject.SetActive(true);
                    } else {
                        allFactionCards[i].myGameObject.SetActive(false);
                    }
                }
            }
        } else {
            // Filter values from 1 to 4 pick a rarity; other non-zero values keep action.
            Rarities rarityToEqual = Rarities.action;
            switch (factionFilter) {
                case 1:
                    rarityToEqual = Rarities.legendary;
                    break;
                case 2:
                    rarityToEqual = Rarities.epic;
                    break;
                case 3:
                    rarityToEqual = Rarities.action;
                    break;
                case 4:
                    rarityToEqual = Rarities.neutral;
                    break;

            }
            // Every card is given an explicit visibility, so cards from a previous filter are
            // hidden when their rarity doesn't match.
            for (int i = 0; i < allFactionCards.Count; i++) {
                if (allFactionCards[i].rarity == rarityToEqual) {
                    if (!showingAvailables) {
                        allFactionCards[i].myGameObject.SetActive(true);
                    } else {
                        if (allFactionCards[i].unlocked) {
                            allFactionCards[i].myGameObject.SetActive(true);
                        } else {
                            allFactionCards[i].myGameObject.SetActive(false);
                        }
                    }
                } else {
                    allFactionCards[i].myGameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys each grid card's myGameObject and starts a new empty list, so a null list from
    /// before the first load is handled too.
    /// </summary>
    public void DestroyFactionCards() {
        if (allFactionCards != null) {
            for (int i = 0; i < allFactionCards.Count; i++) {
                Destroy(allFactionCards[i].myGameObject);
            }
        }

        // Replaced rather than cleared, so no list entries point to destroyed objects.
        allFactionCards = new List<CollectionsCard>();
    }

    public void DestroyCommunityCards() {
        if (allCommunityCards != null) {
            for (int i = 0; i < allCommunityCards.Count; i++) {
                Destroy(allCommunityCards[i].gameObject);
            }
        }

        allCommunityCards = new List<CanvasCommCardDesigner>();
    }

    /// <summary>
    /// Rebuilds the faction grid in a fixed order: legendary, epic, action, neutral, with unlocked
    /// cards before locked ones within each rarity. Locked cards get the grey material and a 0.5
    /// tint. Once every card exists, the current owned-only toggle and filter are applied again.
    /// </summary>
    public void InstantiateCards(Factions _faction) {
        DestroyFactionCards();
        DestroyCommunityCards();
        // Called after destroying the old cards, so the art loaded for the previous grid can be
        // freed.
        Resources.UnloadUnusedAssets();
        // The art path is the folder of the faction being loaded, then the card's own faction, its
        // rarity and its name without spaces. For example, a legendary alphaguard card named "Iron
        // Wall" loads "FactionCardsArt/alphaguard/alphaguard_legendary_IronWall".
        for (int i = 0; i < unlockedLegendaries.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = unlockedLegendaries[i].faction.ToString();
            string rarity = unlockedLegendaries[i].rarity.ToString() + "_";
            string pName = unlockedLegendaries[i].cardName.Replace(" ", "");
            cc.GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = unlockedLegendaries[i].cardID;
            cc.unlocked = true;
            cc.rarity = unlockedLegendaries[i].rarity;
            allFactionCards.Add(cc);
        }

        // Locked cards are greyed with both the material and the colour.
        // BuyOrDestroyCardConfirmation and CreateCard set the same pair when they change a card.
        for (int i = 0; i < lockedLegendaries.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = lockedLegendaries[i].faction.ToString();
            string rarity = lockedLegendaries[i].rarity.ToString() + "_";
            string pName = lockedLegendaries[i].cardName.Replace(" ", "");
            Image cardComp = cc.GetComponent<Image>();
            cardComp.material = grayMaterial;
            cardComp.color = new Color(0.5f, 0.5f, 0.5f, 1);
            cardComp.sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = lockedLegendaries[i].cardID;
            cc.unlocked = false;
            cc.rarity = lockedLegendaries[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < unlockedEpics.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = unlockedEpics[i].faction.ToString();
            string rarity = unlockedEpics[i].rarity.ToString() + "_";
            string pName = unlockedEpics[i].cardName.Replace(" ", "");
            cc.GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = unlockedEpics[i].cardID;
            cc.unlocked = true;
            cc.rarity = unlockedEpics[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < lockedEpics.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = lockedEpics[i].faction.ToString();
            string rarity = lockedEpics[i].rarity.ToString() + "_";
            string pName = lockedEpics[i].cardName.Replace(" ", "");
            Image cardComp = cc.GetComponent<Image>();
            cardComp.material = grayMaterial;
            cardComp.color = new Color(0.5f, 0.5f, 0.5f, 1);
            cardComp.sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = lockedEpics[i].cardID;
            cc.unlocked = false;
            cc.rarity = lockedEpics[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < unlockedActions.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = unlockedActions[i].faction.ToString();
            string rarity = unlockedActions[i].rarity.ToString() + "_";
            string pName = unlockedActions[i].cardName.Replace(" ", "");
            cc.GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = unlockedActions[i].cardID;
            cc.unlocked = true;
            cc.rarity = unlockedActions[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < lockedActions.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = lockedActions[i].faction.ToString();
            string rarity = lockedActions[i].rarity.ToString() + "_";
            string pName = lockedActions[i].cardName.Replace(" ", "");
            Image cardComp = cc.GetComponent<Image>();
            cardComp.material = grayMaterial;
            cardComp.color = new Color(0.5f, 0.5f, 0.5f, 1);
            cardComp.sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = lockedActions[i].cardID;
            cc.unlocked = false;
            cc.rarity = lockedActions[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < unlockedNeutrals.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = unlockedNeutrals[i].faction.ToString();
            string rarity = unlockedNeutrals[i].rarity.ToString() + "_";
            string pName = unlockedNeutrals[i].cardName.Replace(" ", "");
            cc.GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = unlockedNeutrals[i].cardID;
            cc.unlocked = true;
            cc.rarity = unlockedNeutrals[i].rarity;
            allFactionCards.Add(cc);
        }

        for (int i = 0; i < lockedNeutrals.Count; i++) {
            GameObject newCard = Instantiate(cardPrefab, cardSelectorPivot);
            CollectionsCard cc = newCard.transform.GetChild(0).GetComponent<CollectionsCard>();
            string faction = lockedNeutrals[i].faction.ToString();
            string rarity = lockedNeutrals[i].rarity.ToString() + "_";
            string pName = lockedNeutrals[i].cardName.Replace(" ", "");
            Image cardComp = cc.GetComponent<Image>();
            cardComp.material = grayMaterial;
            cardComp.color = new Color(0.5f, 0.5f, 0.5f, 1);
            cardComp.sprite = Resources.Load<Sprite>("FactionCardsArt/" + _faction.ToString() + "/" + faction + "_" + rarity + pName);
            cc.cardID = lockedNeutrals[i].cardID;
            cc.unlocked = false;
            cc.rarity = lockedNeutrals[i].rarity;
            allFactionCards.Add(cc);
        }
        // Both filter passes run on the new cards, so the current owned-only toggle and rarity
        // filter apply to the rebuilt grid.
        UpdateAvailableCards();
        ApplyFactionFilter(factionFilter);
    }

    /// <summary>
    /// Coroutine that clears the lore text and shows a loading marker, then requests the card's
    /// details by ID and shows its story. The layout is rebuilt before and after the text changes.
    /// </summary>
    IEnumerator LoadCardLore(string _ID) {
        loreLoading.SetActive(true);
        cardLore.text = string.Empty;

        // The lore object and its parent are rebuilt right away, so the panel shrinks as soon as
        // the text is cleared instead of waiting for the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(loreObj.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(loreObj.transform.parent.GetComponent<RectTransform>());

        WWW www = new WWW(NetworkManager.instance.databaseURL + "card/" + _ID);
        yield return www;
        if (www.error == null) {
            // The reply is trimmed of its first and last character, the same way as the
            // unlocked-card reply in LoadCardsIE.
            string json = www.text.Substring(0, www.text.Length - 1);
            json = json.Remove(0, 1);

            FactionCardCollection cardStory = JsonUtility.FromJson<FactionCardCollection>(json);

            cardLore.text = cardStory.story;
            loreLoading.SetActive(false);

            // Resizes the lore box to the new text first, then rebuilds the object and its parent
            // so the parent layout picks up the new height.
            loreObj.GetComponent<ContentSizeFitter>().SetLayoutVertical();

            LayoutRebuilder.ForceRebuildLayoutImmediate(loreObj.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(loreObj.transform.parent.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Stores the owned-only toggle and applies it to the current grid with the existing rarity
    /// filter.
    /// </summary>
    public void SwitchShowingAvailable(bool _available) {
        showingAvailables = _available;
        UpdateAvailableCards();
    }

    /// <summary>
    /// Re-applies visibility from showingAvailables and factionFilter. It runs after the grid is
    /// rebuilt, after a toggle change and after a create or extract finishes, so a card that just
    /// changed lock state appears or disappears.
    /// </summary>
    public void UpdateAvailableCards() {
        if (factionFilter == 0) {
            if (showingAvailables) {
                for (int i = 0; i < allFactionCards.Count; i++) {
                    if (allFactionCards[i].unlocked) {
                        allFactionCards[i].myGameObject.SetActive(true);
                    } else {
                        allFactionCards[i].myGameObject.SetActive(false);
                    }
                }
            } else {
                for (int i = 0; i < allFactionCards.Count; i++) {
                    allFactionCards[i].myGameObject.SetActive(true);
                }
            }
        } else {
            // Uses the same filter-to-rarity mapping as ApplyFactionFilter, falling back to
            // action.
            Rarities rarityTypeToEqual = Rarities.action;
            switch (factionFilter) {
                case 1:
                    rarityTypeToEqual = Rarities.legendary;
                    break;
                case 2:
                    rarityTypeToEqual = Rarities.epic;
                    break;
                case 3:
                    rarityTypeToEqual = Rarities.action;
                    break;
                case 4:
                    rarityTypeToEqual = Rarities.neutral;
                    break;
                default:
                    break;
            }
            if (showingAvailables) {
                for (int i = 0; i < allFactionCards.Count; i++) {
                    if (allFactionCards[i].unlocked && allFactionCards[i].rarity == rarityTypeToEqual) {
                        allFactionCards[i].myGameObject.SetActive(true);
                    } else {
                        allFactionCards[i].myGameObject.SetActive(false);
                    }
                }
            } else {
                // With owned-only off, this loop only turns matching cards on and does not change
                // the others.
                for (int i = 0; i < allFactionCards.Count; i++) {
                    if (allFactionCards[i].rarity == rarityTypeToEqual) {
                        allFactionCards[i].myGameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
