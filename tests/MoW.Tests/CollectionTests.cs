/*
 * Covers the collection screen, creating and extracting cards with DNA, the deck builder and the
 * play-mode deck selector, each on a freshly logged-in account. Card objects are found under the
 * name "Card" plus the card ID, and their CollectionsCard component tells whether a card is
 * unlocked. Builder cards and deck slots are moved with mouse down, drag and up commands. Results
 * are checked in the game, through PlayerData.instance and the screen text, and on the server,
 * through TestGame.Get on the profile, unlocked_cards and decks paths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    /// <summary>
    /// GameObject.Find sees only active objects, so this returns null for a hidden or absent card
    /// instead of throwing, which lets Until conditions poll it.
    /// </summary>
    static CollectionsCard Card(string id) => GameObject.Find("Card" + id)?.GetComponent<CollectionsCard>();

    static bool Shown(string id) => GameObject.Find("Card" + id) != null;

    static void OpenCollection(TestGame game)
    {
        game.Run("click OpenCollectionButton");
        // Card 01-1-001 appearing is taken as the sign that the grid has been built.
        game.Until(() => Card("01-1-001") != null);
    }

    // Highlights the card, presses create / extract and confirms; waits until the card's animation is over.
    static void CreateOrExtract(TestGame game, string id)
    {
        game.Run("click Card" + id);
        game.Until(() => GameObject.Find("CreateOrExtractButton") != null);
        game.Run("click CreateOrExtractButton");
        game.Until(() => GameObject.Find("AlertConfirmButton") != null);
        game.Run("click AlertConfirmButton");
        // Waiting for showingHighlightCard to drop lets these calls be chained one after another,
        // as the DNA test does.
        game.Until(() => !Object.FindObjectOfType<DeckCollection>().showingHighlightCard);
    }

    /// <summary>
    /// Presses the named object, drags it to x on height 500 and releases it there. The tests use x
    /// 1800 to drop on the deck; 1000 is a drop that misses it.
    /// </summary>
    static void Drag(TestGame game, string name, int x)
    {
        game.Run("mouse " + name + " down");
        game.Run("mouse " + name + " drag " + x + " 500");
        game.Run("mouse " + name + " up " + x + " 500");
    }

    [Fact]
    public void CollectionShowsOwnedCardsUnlockedAndFilters()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("coll");
        game.LogIn(name);
        OpenCollection(game);
        string[] firstDeck = PlayerData.instance.localPlayer.first_deck;
        var cards = Object.FindObjectsOfType(typeof(CollectionsCard)).Cast<CollectionsCard>().ToList();
        Assert.Equal(PlayerData.instance.alphaguardCards.Length, cards.Count);
        // A new account owns exactly its first deck, so each card's unlocked flag must equal
        // membership in first_deck.
        Assert.All(cards, c => Assert.Equal(firstDeck.Contains(c.cardID), c.unlocked));

        // Rarity filter 1 keeps 01-3-001 and hides 01-1-001. Adding the owned filter then hides
        // 01-3-003, which the account does not own.
        game.Run("click RarityFilterButton1");
        Assert.True(Shown("01-3-001"));
        Assert.False(Shown("01-1-001"));
        game.Run("click ShowOwnedButton");
        Assert.True(Shown("01-3-001"));
        Assert.False(Shown("01-3-003"));
        // Both filters are reset before switching faction, so the next faction's grid is shown
        // unfiltered.
        game.Run("click RarityFilterButton0");
        game.Run("click ShowAllCardsButton");

        game.Run("click CollectionFactionButton1");
        game.Until(() => Card("02-1-001") != null);
        Assert.False(Shown("01-1-001"));
        // A new account owns none of the second faction's cards.
        Assert.All(Object.FindObjectsOfType(typeof(CollectionsCard)).Cast<CollectionsCard>(), c => Assert.False(c.unlocked));
    }

    [Fact]
    public void HighlightShowsLoreAndCreateIsRefusedWithoutDNA()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("lore");
        game.LogIn(name);
        OpenCollection(game);
        game.Run("click Card01-3-001");
        game.Until(() => game.Screen().Contains("Bladestorm: legendary card of alphaguard."));
        // 01-3-001 is in the first deck, so its highlight says it can't be extracted and offers no
        // create or extract button.
        Assert.Contains("In your first deck: can't extract", game.Screen());
        Assert.Null(GameObject.Find("CreateOrExtractButton"));
        game.Run("click CloseHighlightButton");
        game.Until(() => !Object.FindObjectOfType<DeckCollection>().showingHighlightCard);

        game.Run("click Card01-3-003");
        // 01-3-003 is locked, so the button offers creation for 400. A new account has 0 DNA, so
        // confirming ends in the refusal and leaves the card locked.
        game.Until(() => game.Screen().Contains("Create -400"));
        game.Run("click CreateOrExtractButton");
        game.Until(() => GameObject.Find("AlertConfirmButton") != null);
        game.Run("click AlertConfirmButton");
        game.Until(() => game.Screen().Contains("Not enough DNA to create this card"));
        Assert.False(Card("01-3-003").unlocked);
        Assert.Equal(0, PlayerData.instance.localPlayer.premium_currency);
    }

    [Fact]
    public void ExtractGivesDNAThatCreatesALockedCard()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("dna");
        // With the first deck moved to another faction, these alphaguard cards may now be
        // extracted.
        TestGame.Post("unlock_starter_deck/" + name + "/razorcorp", "razorcorp"); // the first deck is now razorcorp's
        game.LogIn(name);
        OpenCollection(game);
        CreateOrExtract(game, "01-3-001");
        CreateOrExtract(game, "01-3-002");
        // The two extractions leave 80 DNA. Creating 01-1-009 then costs 50, which leaves the 30
        // checked below and on the server's profile.
        game.Until(() => PlayerData.instance.localPlayer.premium_currency == 80);
        // An extracted card is locked again and removed from unlockedCards.
        Assert.False(Card("01-3-001").unlocked);
        Assert.DoesNotContain("01-3-001", PlayerData.instance.unlockedCards);
        Assert.Contains("DNA: 80", game.Screen());

        CreateOrExtract(game, "01-1-009");
        game.Until(() => PlayerData.instance.localPlayer.premium_currency == 30);
        Assert.True(Card("01-1-009").unlocked);
        Assert.Contains("\"premium_currency\":30", TestGame.Get("profile/" + name));
        Assert.Contains("01-1-009", TestGame.Get("unlocked_cards/" + name + "/alphaguard"));
    }

    [Fact]
    public void BuiltDeckIsChosenForTheAIMatch()
    {
        using var game = new TestGame();
        string name = TestGame.NewAccount("deck");
        game.LogIn(name);
        game.Run("click NewDeckButton0");
        game.Frames(0.1);
        string[] owned = PlayerData.instance.localPlayer.first_deck;
        // Every first-deck card is dropped on the deck. Saving then brings PlayerData to two
        // decks: the existing one and "My Deck".
        foreach (string id in owned) Drag(game, "BuilderCard" + id, 1800);
        game.Run("type DeckNameField My Deck");
        game.Run("click SaveDeckButton");
        game.Until(() => PlayerData.instance.MowDecks.Count == 2);
        Assert.Contains("\"deckName\":\"My Deck\"", TestGame.Get("decks/" + name));

        game.Run("click PlayAIButton");
        // The selector lists the deck as its name with the faction in brackets. Choosing index 1
        // copies its cards into localPlayer.cards and sets an AI match.
        Assert.Contains("My Deck (alphaguard)", game.Screen());
        game.Run("click DeckSelectButton1");
        Assert.Equal("My Deck", PlayerData.instance.selectedDeck.deckName);
        Assert.Equal(owned, PlayerData.instance.localPlayer.cards);
        Assert.Equal(TypeOfMatch.AI, PlayerData.instance.currentMatch.type);
        game.Until(() => PlayerData.instance.oponentPlayer.isAI); // the server's "joined ai room" started the AI match
    }

    [Fact]
    public void DeckBuilderRefusesAnIncompleteDeckAndGivesBackARemovedCard()
    {
        using var game = new TestGame();
        game.LogIn(TestGame.NewAccount("build"));
        game.Run("click NewDeckButton0");
        game.Frames(0.1);
        Drag(game, "BuilderCard01-3-001", 1800);
        Drag(game, "BuilderCard01-3-002", 1800);
        DeckBuilder builder = Object.FindObjectOfType<DeckBuilder>();
        Assert.Equal(new[] { "01-3-001", "01-3-002" }, builder.deck.factionCardsID);
        // A card dropped on the deck leaves the builder list. The drop at x 1000 adds nothing.
        Assert.Null(GameObject.Find("BuilderCard01-3-001"));
        Drag(game, "BuilderCard01-2-001", 1000); // not dropped on the deck
        Assert.Equal(2, builder.deck.factionCardsID.Count);

        game.Frames(0.1);
        // Dragging slot 0 off the deck removes the first card added and returns it to the builder
        // list. Only one slot remains, so DeckSlot1 is gone.
        Drag(game, "DeckSlot0", 1400);
        Assert.Equal(new[] { "01-3-002" }, builder.deck.factionCardsID);
        Assert.NotNull(GameObject.Find("BuilderCard01-3-001"));
        Assert.Null(GameObject.Find("DeckSlot1"));

        game.Run("click SaveDeckButton");
        // Saving a one-card deck is refused with the 20-card message, and no deck is added.
        game.Until(() => game.Screen().Contains("A deck needs 20 cards"));
        Assert.Single(PlayerData.instance.MowDecks);
    }

    [Fact]
    public void CasualAndRankedChoicesJoinTheirQueues()
    {
        using var game = new TestGame();
        game.LogIn(TestGame.NewAccount("queue"));
        // The button sets the match type and deck 0 starts matchmaking, which shows the panel and
        // closes the selector. Cancelling leaves matchmaking before the next button is tried.
        foreach (var (button, type) in new[] { ("PlayCasualButton", TypeOfMatch.casual), ("PlayRankedButton", TypeOfMatch.ranked) })
        {
            game.Run("click " + button);
            game.Run("click DeckSelectButton0");
            Assert.Equal(type, PlayerData.instance.currentMatch.type);
            Assert.True(NetworkManager.instance.isInMatchmaking);
            Assert.NotNull(GameObject.Find("MatchmakingPanel"));
            Assert.Null(GameObject.Find("DeckSelectorWindow"));
            game.Run("click CancelMatchMakingButton");
            game.Until(() => GameObject.Find("MatchmakingPanel") == null);
            Assert.False(NetworkManager.instance.isInMatchmaking);
        }
    }
}
