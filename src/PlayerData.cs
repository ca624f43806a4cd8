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
    public MowPlayer oponentPlayer = new MowPlayer();
    public List<Friend> friendList = new List<Friend>();
    public CurrentMatch currentMatch = new CurrentMatch();
    public Stats stats = new Stats();
    public LevelingSystem levelSystem = new LevelingSystem();

    [Header("Collection")]
    public List<string> unlockedCards = new List<string>();
    public List<MowDeck> MowDecks = new List<MowDeck>();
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
        List<string> cards = new List<string>();
        Factions[] factions = { Factions.alphaguard, Factions.razorcorp, Factions.shadowcell, Factions.dawnlight };

        foreach (Factions faction in factions)
        {
            WWW www = new WWW(NetworkManager.instance.databaseURL + "unlocked_cards/" + localPlayer.playerName + "/" + faction.ToString());
            yield return www;

            if (www.error != null)
            {
                Debug.Log(www.error);
                continue;
            }
            if (www.text == "[]")
            {
                continue;
            }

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
            stats = JsonUtility.FromJson<Stats>(json);

            MowAccount account = JsonUtility.FromJson<MowAccount>(json);
            localPlayer.level = account.level;
            localPlayer.experience = account.experience;
            localPlayer.common_currency = account.common_currency;
            localPlayer.premium_currency = account.premium_currency;
            localPlayer.packages = account.packages;
            localPlayer.mmr = account.mmr;
        }
        else
        {
            Debug.Log(www.error);
        }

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

        pendingPacks = new List<PendingPack>(JsonHelper.getJsonArray<PendingPack>(www.text));

        if (pendingPacks.Count > 0)
        {
            OpenPackManager packManager = null;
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
            if (data.playerToGetData != GetDataToUI.PlayerToGetData.LocalPlayer)
            {
                continue;
            }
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
        return Resources.Load<Sprite>("Avatars/avatar_" + index);
    }
    #endregion

    #region cards
    public FactionCard GetFactionCardFromID(string cardID)
    {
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
        return (Factions)(System.Convert.ToInt32(cards[0].Substring(0, 2)) - 1);
    }
    #endregion

    #region match
    public void handleActions(string action)
    {
    }

    public void SetRoundFactionCard(string factionCardID, int p1Score, int p2Score)
    {
    }

    public void SetFactionCardScore(int p1Score, int p2Score)
    {
    }
    #endregion

    // The server wraps one object in [...]: drop the first and last character.
    string Strip(string text)
    {
        return text.Substring(1, text.Length - 2);
    }

    void AddIDs(List<string> cards, string ids)
    {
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
