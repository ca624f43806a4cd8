/*
 * A single instance survives scene loads and holds the local account, the opponent, the saved
 * decks and the match flags. Coroutines fetch unlocked cards, stats, decks and pending packs from
 * NetworkManager.databaseURL and overwrite the matching fields once each reply arrives. During a
 * match, handleActions parses each relayed action string, converts its rows to this side of the
 * board and inserts the resulting MoWAction into the list its origin names. Requests such as
 * PlaceLastingEffectRequest raise isWaitingForServer and wait for handleActions to clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The account and match data that live across scenes (on the "PlayerData" object, with AchievementManager).
public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;

    [Header("Players")]
    public MowPlayer localPlayer = new MowPlayer();
    /// <summary>
    /// The first ID in its cards gives GetOpponentPlayerFaction its answer, so it must be filled
    /// before that is called.
    /// </summary>
    public MowPlayer oponentPlayer = new MowPlayer();
    public List<Friend> friendList = new List<Friend>();
    public CurrentMatch currentMatch = new CurrentMatch();
    public Stats stats = new Stats();
    public LevelingSystem levelSystem = new LevelingSystem();

    [Header("Collection")]
    public List<string> unlockedCards = new List<string>();
    /// <summary>
    /// Replaced as a whole when the deck request succeeds; DeckSelector indexes straight into it.
    /// </summary>
    public List<MowDeck> MowDecks = new List<MowDeck>();
    /// <summary>
    /// Set only through selectDeck, together with localPlayer.cards.
    /// </summary>
    public MowDeck selectedDeck;
    public List<PendingPack> pendingPacks = new List<PendingPack>();

    [Header("Cards")]
    public FactionCard[] alphaguardCards;
    public FactionCard[] razorcorpCards;
    public FactionCard[] shadowcellCards;
    public FactionCard[] dawnlightCards;
    public CommunityCardValues[] communityCards;
    public GameObject emptyCardPF;
    public Color[] factionColors;

    [Header("Match")]
    public string[] communityDeck;
    public int roundSelected = 8;
    public bool isHost;
    /// <summary>
    /// Raised by a request action and cleared by handleActions on any message whose sender is the
    /// local player.
    /// </summary>
    public bool isWaitingForServer;
    public bool isWaitingForPlayer;

    [Header("Flags")]
    public bool hasLoadedFriendList;
    public bool hasLoadedFriendRequests;
    public bool hasLoadedStats;
    public bool hasCompletedBasicTutorial;
    public bool hasCompletedAdvancedTutorial;
    public bool firstLoginAfterTutorial;
    public bool goBackToMenuAfterTutorial;
    public string factionSelectedTutorial;
    public bool sfxMute;
    public bool musicMute;

    /// <summary>
    /// The first copy is kept and marked to outlive scene loads; any later copy destroys itself, so
    /// instance always points at the first.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    #region account
    public void GetPlayerUnlockedCards()
    {
        StartCoroutine(GetPlayerUnlockedCardsIE());
    }

    IEnumerator GetPlayerUnlockedCardsIE()
    {
        // IDs are gathered into a local list and assigned only after all four requests, so
        // unlockedCards never holds a partly built list.
        List<string> cards = new List<string>();
        Factions[] factions = { Factions.alphaguard, Factions.razorcorp, Factions.shadowcell, Factions.dawnlight };

        foreach (Factions faction in factions)
        {
            // The four requests run one after another, each waiting for the previous reply.
            WWW www = new WWW(NetworkManager.instance.databaseURL + "unlocked_cards/" + localPlayer.playerName + "/" + faction.ToString());
            yield return www;

            // A failed request or an empty "[]" reply skips that faction, and the final list then
            // lacks its cards.
            if (www.error != null)
            {
                Debug.Log(www.error);
                continue;
            }
            if (www.text == "[]")
            {
                continue;
            }

            // The reply wraps one object in brackets, which Strip removes before JsonUtility
            // parses it.
            PlayerCards playerCards = JsonUtility.FromJson<PlayerCards>(Strip(www.text));
            AddIDs(cards, playerCards.legendaries);
            AddIDs(cards, playerCards.epics);
            AddIDs(cards, playerCards.actions);
            AddIDs(cards, playerCards.neutrals);
        }

        unlockedCards = cards;
    }

    public void GetPlayerStats()
    {
        StartCoroutine(GetPlayerStatsIE());
    }

    IEnumerator GetPlayerStatsIE()
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "profile/" + localPlayer.playerName);
        yield return www;

        if (www.error == null)
        {
            string json = Strip(www.text);
            // The same JSON fills both Stats and MowAccount; JsonUtility sets the fields whose
            // names match keys in the text.
            stats = JsonUtility.FromJson<Stats>(json);

            MowAccount account = JsonUtility.FromJson<MowAccount>(json);
            localPlayer.level = account.level;
            localPlayer.experience = account.experience;
            localPlayer.common_currency = account.common_currency;
            localPlayer.premium_currency = account.premium_currency;
            localPlayer.packages = account.packages;
            localPlayer.mmr = account.mmr;
            // Comma-separated deck names, with empty pieces dropped: "a,,b," gives a and b.
            localPlayer.unlocked_decks = new List<string>(account.unlocked_decks.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
            // The currency and pack labels are refreshed right after the new values arrive.
            UpdateDynamicsTxt();
        }
        else
        {
            Debug.Log(www.error);
        }

        // Set even when the request fails, so it means the request finished, not that it
        // succeeded.
        hasLoadedStats = true;
    }

    public void GetPlayerDecks()
    {
        StartCoroutine(GetPlayerDecksIE());
    }

    IEnumerator GetPlayerDecksIE()
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "decks/" + localPlayer.playerName);
        yield return www;

        if (www.error == null)
        {
            // On failure MowDecks keeps its old content.
            MowDecks = new List<MowDeck>(JsonHelper.getJsonArray<MowDeck>(www.text));
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    public void CheckIfPendingPack()
    {
        StartCoroutine(CheckIfPendingPackIE());
    }

    /// <summary>
    /// Loads the packs bought but not opened; if there is one, the main menu's pack window opens it again.
    /// </summary>
    IEnumerator CheckIfPendingPackIE()
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "pending_packs/" + localPlayer.playerName);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }

        // The list is replaced by the reply's array whenever the request succeeds.
        pendingPacks = new List<PendingPack>(JsonHelper.getJsonArray<PendingPack>(www.text));

        if (pendingPacks.Count > 0)
        {
            OpenPackManager packManager = null;
            // Polls once a frame until an OpenPackManager exists, for example after the menu scene
            // loads; if none ever appears, the coroutine keeps polling.
            while (packManager == null)
            {
                yield return null;
                packManager = FindObjectOfType<OpenPackManager>();
            }
            packManager.RestorePackWindow();
        }
    }

    public void selectDeck(int index)
    {
        // index must lie within MowDecks; the deck's faction card IDs become the array later sent
        // with match requests.
        selectedDeck = MowDecks[index];
        localPlayer.cards = selectedDeck.factionCardsID.ToArray();
    }

    /// <summary>
    /// Shows the player's currency and packs again on the labels that show them (GetDataToUI reads them only at Start).
    /// </summary>
    public void UpdateDynamicsTxt()
    {
        foreach (GetDataToUI data in FindObjectsOfType(typeof(GetDataToUI)))
        {
            // Only labels bound to the local player change; labels with other keys keep their
            // text.
            if (data.playerToGetData != GetDataToUI.PlayerToGetData.LocalPlayer)
            {
                continue;
            }
            // The keys "Energy", "ADN" and "Packs" map to common currency, premium currency and
            // packages in turn.
            if (data.dataToGet == "Energy")
            {
                data.GetComponent<Text>().text = localPlayer.common_currency.ToString();
            }
            else if (data.dataToGet == "ADN")
            {
                data.GetComponent<Text>().text = localPlayer.premium_currency.ToString();
            }
            else if (data.dataToGet == "Packs")
            {
                data.GetComponent<Text>().text = localPlayer.packages.ToString();
            }
        }
    }

    public Sprite GetAvatarSprite(int index)
    {
        // Loads from a Resources folder by name, so an index with no matching sprite gives no
        // sprite.
        return Resources.Load<Sprite>("Avatars/avatar_" + index);
    }
    #endregion

    #region cards
    public FactionCard GetFactionCardFromID(string cardID)
    {
        // Searches the faction arrays in enum order and returns the first card whose ID matches,
        // or null when none does.
        foreach (FactionCard[] cards in new FactionCard[][] { alphaguardCards, razorcorpCards, shadowcellCards, dawnlightCards })
        {
            foreach (FactionCard card in cards)
            {
                if (card.cardID == cardID)
                {
                    return card;
                }
            }
        }
        return null;
    }

    public Factions GetLocalPlayerFaction()
    {
        return FactionOf(localPlayer.cards);
    }

    public Factions GetOpponentPlayerFaction()
    {
        return FactionOf(oponentPlayer.cards);
    }

    // A deck's faction is its cards' id prefix: 01 alphaguard .. 04 dawnlight.
    Factions FactionOf(string[] cards)
    {
        // Only the first card is read. For example, an ID starting "03" parses to 3, minus 1 is 2,
        // which is shadowcell. An empty array or a non-numeric prefix throws.
        return (Factions)(System.Convert.ToInt32(cards[0].Substring(0, 2)) - 1);
    }
    #endregion

    #region match
    /// <summary>
    /// Set by SetRoundFactionCard and read only for the log line in SetFactionCardScore.
    /// </summary>
    string roundFactionCard;
    int roundP1Score, roundP2Score;

    /// <summary>
    /// Turns an action the server relays ("sender/Name/args...") into the action it names. The echo of the local
    /// player's own request ends the wait (isWaitingForServer) and queues the action right behind that request; an
    /// opponent's action is queued at the end, with its rows seen from this side of the board (r becomes 6 - r).
    /// Each action goes to the list its origin names: the game manager's, or the head faction card's.
    /// </summary>
    public void handleActions(string action)
    {
        // a[0] is the sender and a[1] the action name; the positions of the remaining fields
        // depend on that name.
        string[] a = action.Split('/');
        bool own = a[0] == localPlayer.playerName;
        if (own)
        {
            // This also clears the wait for own messages that queue nothing, such as CommDrag or
            // InGameMessage.
            isWaitingForServer = false;
        }
        // The game manager's list is used unless the case names another.
        string list = "gameManager";
        MoWAction next = null;

        switch (a[1])
        {
            case "CommDrag":
                // Only the opponent's drag is replayed; the local player's own drag queues
                // nothing.
                if (!own) next = new OtherPlayerMovedFromPlateau(a[2], Row(a[3], own));
                break;
            case "CommDragConsequence":
                list = a[5];
                // Source "7" is the plateau. Otherwise the card moves by the difference of
                // converted rows: an opponent move from 1 to 3 gives 3 - 5 = -2.
                if (!own && a[3] == "7") next = new OtherPlayerMovedFromPlateau(a[2], Row(a[4], own));
                else if (!own) next = new OtherPlayerMovedCard(a[2], Row(a[4], own) - Row(a[3], own));
                break;
            case "InsertFactionCardAction":
                // With two players, the flag in both branches is true exactly when a[3] names
                // someone other than the sender.
                if (own) next = new InsertFactionCardAction(a[2], a[3] != localPlayer.playerName);
                else next = new OpponentPlayedFactionCard(a[2], a[3] == localPlayer.playerName);
                break;
            case "RemoveFactionCard":
                list = "faction";
                // Always goes to the head faction card's list.
                next = new RemoveFactionCard();
                break;
            case "RemoveCardFromHandAction":
                list = a[4];
                next = new RemoveCardFromHandAction(a[2], a[3]);
                break;
            case "RemoveRECAction":
                // ActionList locates the round-effect card from a[2] and a[3] and the mode list
                // from a[4].
                list = "roundEffect";
                next = new RemoveRECAction(a[2], a[3], a[4]);
                break;
            case "AddRoundEffectAction":
                next = new AddRoundEffectAction(a[3], a[5], a[2], a[4]);
                break;
            case "AddRECToListAction":
                list = a[5];
                next = new AddRECToListAction(a[2], a[3], a[4]);
                break;
            case "AddPointsToListAction":
                list = a[2];
                // Every field from the seventh on becomes the list, so a message of eight fields
                // passes two entries.
                next = new AddPointsToListAction(new List<string>(a).GetRange(6, a.Length - 6), int.Parse(a[3]), a[4], a[5]);
                break;
            case "CardReviveAction":
                list = a[4];
                next = new CardReviveAction(a[2], Row(a[3], own));
                break;
            case "CardShuffleAction":
                list = a[2];
                // The trailing fields from the fifth on are the shuffled cards.
                next = new CardShuffleAction(new List<string>(a).GetRange(4, a.Length - 4), Row(a[3], own));
                break;
            case "EvenDealShuffleAction":
                list = a[2];
                next = new EvenDealShuffleAction(new List<string>(a).GetRange(5, a.Length - 5), Row(a[3], own), Row(a[4], own));
                break;
            case "CheckForMoveTriggeredLEC":
                list = a[2];
                next = new CheckForMoveTriggeredLECAction();
                break;
            case "CheckForDrawTriggeredLEC":
                list = a[2];
                // Passes the drawn card's ID, or the text "null" when there is none.
                next = new CheckForDrawTriggeredLECAction(CardManager.instance.drawnCard != null ? CardManager.instance.drawnCard.cardID : "null");
                break;
            case "CommDrawToPlateau":
                list = a[2];
                // Each side reads its own flag: the sender uses a[3] and the receiver a[4].
                next = new CommDrawAction(bool.Parse(own ? a[3] : a[4]), a[5]);
                break;
            case "CommDrawAction":
                next = new CommDrawAction(3, "null");
                break;
            case "FactCommDrawAction":
                list = "faction";
                // The row is converted like the others; the card ID follows in a[3].
                next = new CommDrawAction(Row(a[2], own), a[3]);
                break;
            case "EndTurnAction":
                next = new EndTurnAction();
                break;
            case "FactDrawAction":
                list = a[2];
                next = new FactDrawAction(a[3], a[4]);
                break;
            case "CommValueChangeAction":
                list = a[6];
                next = new CommValueChangeAction(a[2], a[4], a[5], int.Parse(a[3]));
                break;
            case "CommValueAddAction":
                list = a[6];
                next = new CommValueAddAction(a[2], a[4], a[5], int.Parse(a[3]));
                break;
            case "CommProtectAction":
                list = a[5];
                next = new CommProtectAction(a[2], a[3], a[4]);
                break;
            case "ChangeColorAction":
                list = a[5];
                next = new ChangeColorAction(a[2], a[3], a[4], int.Parse(a[6]));
                break;
            case "SwapCommCardsAction":
                list = a[6];
                next = new SwapCommCardsAction(a[2], a[3], Row(a[4], own), Row(a[5], own));
                break;
            case "CardKillAction":
                list = a[3];
                next = new CardKillAction(a[2]);
                break;
            case "CommPlaceOnTopDeck":
                list = a[3];
                next = new CommPlaceOnTopDeck(a[2]);
                break;
            case "DupeCommCardAction":
                list = a[2];
                next = new DupeCommCardAction(a[3], Row(a[4], own));
                break;
            case "RemoveLECAction":
                list = a[4];
                next = new RemoveLECAction(a[3], a[2]);
                break;
            case "SelectedTurnOrderAction":
                next = new SelectedTurnOrderAction(a[2]);
                break;
            case "SpawnFactionCardAction":
                list = a[4];
                next = new SpawnFactionCardAction(a[2], a[3]);
                break;
            case "SwapWithAfterlifeAction":
                list = a[4];
                next = new SwapWithAfterlifeAction(a[2], a[3], Row(a[5], own));
                break;
            case "PlaceLECAction":
                list = a[5];
                // The sender's name is passed on so the action knows who placed the card.
                next = new PlaceLECAction(a[2], Row(a[3], own), a[0], a[4]);
                break;
            case "InGameMessage":
                // The message is everything after the second slash, so slashes inside the text
                // survive.
                if (!own) GameObject.Find("InGameMessages").GetComponent<MessageManager>().SendOpponentMessage(action.Substring(a[0].Length + a[1].Length + 2));
                break;
        }

        if (next != null)
        {
            List<MoWAction> actions = ActionList(list, a);
            // Index 1 puts the echo right behind the waiting request at the head. An empty list
            // uses index 0 instead, since inserting at 1 into an empty list throws.
            actions.Insert(own && actions.Count > 0 ? 1 : actions.Count, next);
        }
    }

    // A row seen from this side: the opponent's row r is 6 - r here; 7 (the plateau) stays.
    int Row(string row, bool own)
    {
        int r = int.Parse(row);
        // For the opponent, rows 1 and 5 swap, 2 and 4 swap, and 3 maps to itself.
        return own || r == 7 ? r : 6 - r;
    }

    // The list an origin names: the head faction card's actions (the empty card's in the opponent's turn), the
    // round-effect card's list for the mode a RemoveRECAction names, else the game manager's.
    List<MoWAction> ActionList(string origin, string[] a)
    {
        if (origin == "roundEffect")
        {
            // The card is looked up from a[3] and a[2] and must be a RoundEffectCard, or the cast
            // throws; a[4] names the mode list.
            return ((RoundEffectCard)FactionManager.instance.GetFactionCardByID(a[3], a[2])).actionsLists.GetListByName(a[4]).actions;
        }
        // "factionCard" is accepted as well as "faction"; with no pending card the game manager's
        // list is used.
        if ((origin == "faction" || origin == "factionCard") && FactionManager.instance.pendingFactionCards.Count > 0)
        {
            return FactionManager.instance.pendingFactionCards[0].actions;
        }
        return GameManager.instance.pendingActions;
    }

    /// <summary>
    /// Notes the faction card played this round and the scores before it takes effect.
    /// </summary>
    public void SetRoundFactionCard(string factionCardID, int p1Score, int p2Score)
    {
        roundFactionCard = factionCardID;
        roundP1Score = p1Score;
        roundP2Score = p2Score;
    }

    /// <summary>
    /// The scores once the faction card has taken effect: logs what it changed.
    /// </summary>
    public void SetFactionCardScore(int p1Score, int p2Score)
    {
        // Only logs the change; nothing else reads these values.
        Debug.Log("Faction card " + roundFactionCard + ": " + roundP1Score + "-" + roundP2Score + " -> " + p1Score + "-" + p2Score);
    }
    #endregion

    // The server wraps one object in [...]: drop the first and last character.
    string Strip(string text)
    {
        // Needs at least two characters, or Substring throws.
        return text.Substring(1, text.Length - 2);
    }

    void AddIDs(List<string> cards, string ids)
    {
        // Null or empty input adds nothing, and the empty pieces left by ",," or a trailing comma
        // are skipped.
        if (string.IsNullOrEmpty(ids))
        {
            return;
        }
        foreach (string id in ids.Split(','))
        {
            if (id != string.Empty)
            {
                cards.Add(id);
            }
        }
    }
}
