// The main menu's collection window (DeckCollection), deck builder (DeckBuilder) and deck selector ("Deck Selector"),
// with the play buttons that open the selector for each kind of match, as the MainMenu scene would hold them.
using UnityEngine;
using UnityEngine.UI;

public static class MenuCollection
{
    static readonly string[] factions = { "Alphaguard", "Razorcorp", "Shadowcell", "Dawnlight" };

    public static void MainMenu(Transform canvas)
    {
        DeckCollection collection = Collection();
        DeckBuilder builder = Builder();
        DeckSelector selector = Selector();

        GameObject menu = Ui.Rect("CollectionMenu", canvas);
        Ui.Button("OpenCollectionButton", menu.transform, "Collection", collection.OpenCollections);
        for (int i = 0; i < 4; i++)
        {
            int faction = i;
            Ui.Button("NewDeckButton" + i, menu.transform, "New " + factions[i] + " Deck", () => builder.NewDeck(faction));
        }
        PlayButton("PlayAIButton", menu.transform, "Play vs AI", TypeOfMatch.AI);
        PlayButton("PlayCasualButton", menu.transform, "Play Casual", TypeOfMatch.casual);
        PlayButton("PlayRankedButton", menu.transform, "Play Ranked", TypeOfMatch.ranked);
    }

    static void PlayButton(string name, Transform parent, string label, TypeOfMatch type)
    {
        Button b = Ui.Button(name, parent, label, null);
        OpenDeckSelector open = b.gameObject.AddComponent<OpenDeckSelector>();
        open.matchType = type;
        b.onClick.AddListener(open.OpenSelector);
    }

    // DeckCollection: child 0 the window; the filters, the cards' scroll view, the highlighted card with its lore and
    // the create / extract button (the highlight's data is under the highlighted card, so it hides with it).
    static DeckCollection Collection()
    {
        GameObject root = Ui.Rect("DeckCollection");
        GameObject window = Ui.Rect("CollectionWindow", root.transform, false);
        DeckCollection dc = root.AddComponent<DeckCollection>();

        dc.loadingScreen = Ui.Rect("CollectionLoading", window.transform, false);
        Ui.Text("CollectionLoadingText", dc.loadingScreen.transform, "Loading...");
        dc.actualFactionImage = Ui.Rect("FactionLogo", window.transform).AddComponent<Image>();
        dc.factionLogos = new Sprite[5];
        dc.factionLogos[0] = Resources.Load<Sprite>("FactionLogos/community");
        for (int i = 0; i < 4; i++) dc.factionLogos[i + 1] = Resources.Load<Sprite>("FactionLogos/" + factions[i].ToLower());
        dc.grayMaterial = new Material();
        dc.normalMaterial = new Material();

        GameObject factionBar = Ui.Rect("TopBarFaction", window.transform);
        dc.topBarFaction = Ui.Movement(factionBar, Vector3.zero, new Vector3(0, 200, 0));
        dc.topBarCommunity = Ui.Movement(Ui.Rect("TopBarCommunity", window.transform), new Vector3(0, 200, 0), Vector3.zero);
        for (int i = 0; i < 4; i++)
        {
            int faction = i;
            Ui.Button("CollectionFactionButton" + i, factionBar.transform, factions[i], () => dc.LoadFactionCards(faction));
        }
        string[] rarities = { "All", "Legendary", "Epic", "Actions", "Neutral" };
        for (int i = 0; i < rarities.Length; i++)
        {
            int filter = i;
            Button b = Ui.Button("RarityFilterButton" + i, factionBar.transform, rarities[i], () => dc.ApplyFactionFilter(filter));
            if (i == 3) dc.actionsTXT = b.GetComponentInChildren<Text>(true);
        }
        dc.indicator = Ui.Movement(Ui.Rect("FilterIndicator", factionBar.transform),
            new Vector3(0, -50, 0), new Vector3(100, -50, 0), new Vector3(200, -50, 0), new Vector3(300, -50, 0), new Vector3(400, -50, 0));
        Ui.Button("ShowOwnedButton", factionBar.transform, "Owned", () => dc.SwitchShowingAvailable(true));
        Ui.Button("ShowAllCardsButton", factionBar.transform, "All Cards", () => dc.SwitchShowingAvailable(false));
        Ui.Button("CloseCollectionButton", window.transform, "Close", dc.CloseCollections);

        dc.scrollRect = Ui.Rect("CollectionScroll", window.transform).AddComponent<ScrollRect>();
        dc.cardSelectorPivot = Ui.Rect("Content", Ui.Rect("Viewport", dc.scrollRect.transform).transform).transform;
        dc.cardPrefab = Host.Asset(CollectionCard);

        dc.backgroundFade = Ui.Fade(Ui.Rect("HighlightBackground", window.transform), 0.8f);
        dc.centerPivot = Ui.Rect("CenterPivot", window.transform).GetComponent<RectTransform>();
        dc.centerPivot.position = new Vector3(960, 540, 0);

        GameObject card = Ui.Rect("HighlightCard", window.transform);
        dc.highLightCard = Art(card);
        ObjectMovement move = card.AddComponent<ObjectMovement>();
        move.autoGoToNextPoint = false;
        move.positionType = PositionType.globalPosition;
        move.objectPositions = new[] { new ObjectPosition { speed = 10 }, new ObjectPosition { speed = 10 } };
        Ui.Scaling(card);

        GameObject data = Ui.Rect("HighlightData", card.transform);
        dc.highlightData = Ui.Movement(data, new Vector3(0, -600, 0), Vector3.zero);
        dc.loreObj = Ui.Rect("Lore", data.transform);
        dc.loreObj.AddComponent<ContentSizeFitter>();
        dc.cardLore = Ui.Text("CardLore", dc.loreObj.transform);
        dc.loreLoading = Ui.Text("LoreLoading", data.transform, "Loading...").gameObject;
        dc.extractButton = Ui.Button("CreateOrExtractButton", data.transform, null, dc.BuyOrDestroyCard).gameObject;
        dc.extractOrCreateTXT = Ui.Text("Label", dc.extractButton.transform);
        Button cant = Ui.Button("CantExtractButton", data.transform, "In your first deck: can't extract", null);
        cant.interactable = false;
        dc.cantExtractButton = cant.gameObject;
        Ui.Button("CloseHighlightButton", data.transform, "Back", dc.HideHighLightCollection);

        dc.highLightFront = Ui.Rect("HighlightFront", window.transform);
        dc.highLightFront.AddComponent<Image>();
        dc.highLightFront.AddComponent<HighLightCollectionUnlocker>();
        return dc;
    }

    // The collection card prefab: child 0 the card (CollectionsCard, its Image, pressed to highlight it).
    static GameObject CollectionCard()
    {
        GameObject root = Ui.Rect("CollectionCard");
        GameObject card = Ui.Rect("Card", root.transform);
        Art(card);
        CollectionsCard cc = card.AddComponent<CollectionsCard>();
        cc.myGameObject = root;
        card.AddComponent<Button>().onClick.AddListener(cc.ShowHighLight);
        return root;
    }

    // DeckBuilder: the owned cards of the faction (left, x 300) and the deck's 20 slots (right, x 1700): drag a card past
    // 80% of the screen's width to add it, a slot back left of it to remove it.
    static DeckBuilder Builder()
    {
        GameObject root = Ui.Rect("DeckBuilder");
        GameObject window = Ui.Rect("DeckBuilderWindow", root.transform, false);
        DeckBuilder db = root.AddComponent<DeckBuilder>();
        db.window = window;
        db.deckNameField = Ui.Input("DeckNameField", window.transform);
        db.deckCountTXT = Ui.Text("DeckCount", window.transform);
        Ui.Button("SaveDeckButton", window.transform, "Save Deck", db.SaveDeck);
        Ui.Button("CloseDeckBuilderButton", window.transform, "Close", db.CloseDeckBuilder);

        db.collectionPivot = ScrollContent("BuilderCollectionScroll", window.transform, new Vector3(300, 500, 0));
        db.builderCardPrefab = Host.Asset(() => BuilderCard("BuilderCard", null, false).gameObject);
        Transform deck = ScrollContent("DeckScroll", window.transform, new Vector3(1700, 500, 0));
        db.deckSlots = new DeckBuilderCard[20];
        for (int i = 0; i < db.deckSlots.Length; i++) db.deckSlots[i] = BuilderCard("DeckSlot" + i, deck, true);

        db.highLightDeck = Art(Ui.Rect("DeckHighlight", window.transform, false));
        GameObject highlight = Ui.Rect("BuilderHighlight", window.transform, false);
        db.highLightCollection = Art(highlight);
        Ui.Button("CloseBuilderHighlightButton", highlight.transform, "Back", db.HideHighLightCollection);
        db.draggeableCard = Art(Ui.Rect("DraggedCard", window.transform, false));
        return db;
    }

    static DeckBuilderCard BuilderCard(string name, Transform parent, bool inDeck)
    {
        GameObject go = Ui.Rect(name, parent, !inDeck);
        Art(go);
        DeckBuilderCard card = go.AddComponent<DeckBuilderCard>();
        card.isInDeck = inDeck;
        return card;
    }

    // A scroll view (ScrollRect > Viewport > Content) at the given screen position; returns the content.
    static Transform ScrollContent(string name, Transform parent, Vector3 position)
    {
        GameObject scroll = Ui.Rect(name, parent);
        scroll.AddComponent<ScrollRect>();
        scroll.transform.position = position;
        return Ui.Rect("Content", Ui.Rect("Viewport", scroll.transform).transform).transform;
    }

    // "Deck Selector": child 0 the window, a button per deck of PlayerData.MowDecks (up to 8).
    static DeckSelector Selector()
    {
        GameObject root = Ui.Rect("Deck Selector");
        GameObject window = Ui.Rect("DeckSelectorWindow", root.transform, false);
        DeckSelector ds = root.AddComponent<DeckSelector>();
        ds.window = window;
        Ui.Text("DeckSelectorTitle", window.transform, "Choose a deck");
        ds.deckButtons = new Button[8];
        ds.deckNames = new Text[8];
        for (int i = 0; i < ds.deckButtons.Length; i++)
        {
            int index = i;
            ds.deckButtons[i] = Ui.Button("DeckSelectButton" + i, window.transform, "", () => ds.SelectDeck(index));
            ds.deckNames[i] = ds.deckButtons[i].GetComponentInChildren<Text>(true);
        }
        Ui.Button("CloseDeckSelectorButton", window.transform, "Back", ds.CloseDeckSelector);
        return ds;
    }

    // An Image with a child Text that shows the art the Image holds (CardArt).
    static Image Art(GameObject go)
    {
        Image image = go.AddComponent<Image>();
        CardArt art = go.AddComponent<CardArt>();
        art.image = image;
        art.text = Ui.Text("Art", go.transform);
        return image;
    }
}

// Stand-in for the card art Unity would draw: its child text shows the art's name (faction_rarity_Name, the sprite's
// Resources name) and, on a collection card, "(locked)"; a card of the collection or of the deck builder's list is
// named after its card ("Card01-1-001", "BuilderCard01-1-001") so a command can point at it.
class CardArt : MonoBehaviour
{
    public Image image;
    public Text text;

    void Start()
    {
        CollectionsCard cc = GetComponent<CollectionsCard>();
        DeckBuilderCard dbc = GetComponent<DeckBuilderCard>();
        if (cc != null) gameObject.name = "Card" + cc.cardID;
        if (dbc != null && !dbc.isInDeck) gameObject.name = "BuilderCard" + dbc.cardID;
    }

    void Update()
    {
        CollectionsCard cc = GetComponent<CollectionsCard>();
        text.text = (image.sprite != null ? image.sprite.name : "") + (cc != null && !cc.unlocked ? " (locked)" : "");
    }
}
