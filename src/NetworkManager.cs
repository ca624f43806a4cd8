/*
 * Keeps one persistent Socket.IO connection to the game server and moves data between it and the
 * client's shared state in PlayerData, FriendListManager and the scene UI. Start builds the
 * SocketManager without connecting. ConnectToServer must run after it to open the socket, bind
 * every server event to an On handler, announce the player and start a 30-second login timeout.
 * Outgoing requests (matchmaking, friend challenges, purchases, in-match actions, chat) are Emit
 * calls built from PlayerData, and the matching handlers write server replies back into PlayerData
 * or drive UI and scene changes. Card lists travel as '/'-joined strings and are split again on
 * receipt, while logout and disconnect paths clear player state, close the socket and return to
 * the Login scene.
 */
using BestHTTP.SocketIO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BestHTTP.Authentication;

/// <summary>
/// MonoBehaviour singleton reached through instance. The first copy to wake survives scene loads
/// and later copies destroy themselves, so the socket and matchmaking state live on one object
/// across scenes.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance, so it stays null until that Awake has run. Other classes
    /// reach the connection through it.
    /// </summary>
    public static   NetworkManager  instance = null;
    /// <summary>
    /// Socket.IO endpoint, read once in Start when the SocketManager is built. Changing it later
    /// has no effect on the existing manager.
    /// </summary>
    public string   serverIP = "http://203.0.113.10/socket.io/";

    public string   databaseURL = "https://backend.example/api/public/api/";

    /// <summary>
    /// Counts reconnect attempts since the last successful connect. OnConnect and Disconnect reset
    /// it to zero, and OnReconnectAttempt treats the connection as lost once it reaches two.
    /// </summary>
    private int             reconnect_attempt = 0;
    /// <summary>
    /// Created in Start. Every Emit and handler registration goes through manager.Socket, so any
    /// sending method called before Start has run finds it null.
    /// </summary>
    public SocketManager    manager;
    public bool             isConnected = false;

    /// <summary>
    /// Latches the first error seen on the Login scene so the internet-problem alert opens only
    /// once. Nothing in this class sets it back to false.
    /// </summary>
    private bool            errorLoading = false;

    /// <summary>
    /// Compared as text against the second argument of the server's play reply in OnPlay. A
    /// mismatch opens the version alert instead of loading the menu.
    /// </summary>
    private string          localVersion = "17";

    /// <summary>
    /// Set when a normal or ranked room request is sent, and cleared on cancel, server-confirmed
    /// cancel or a MainMenu disconnect. Reported to the server in the resync payload after a
    /// reconnect.
    /// </summary>
    public bool isInMatchmaking = false;

    private void OnEnable()
    {
        // Re-sends the avatar to friends whenever AvatarManager raises OnAvatarChanged. The
        // matching unsubscribe in OnDisable stops a disabled or destroyed copy from emitting on a
        // closed manager.
        AvatarManager.OnAvatarChanged += SetFriendAvatar;
    }

    private void OnDisable()
    {
        AvatarManager.OnAvatarChanged -= SetFriendAvatar;
    }

    /// <summary>
    /// Only the first instance configures the app (keeps running in the background, targets 60 fps,
    /// keeps the screen awake) and marks itself DontDestroyOnLoad. A duplicate that arrives with a
    /// reloaded scene destroys its own GameObject, so only one copy keeps a socket.
    /// </summary>
    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            // Keeps the player loop running while the app is unfocused, which lets socket
            // callbacks and this object's coroutines continue.
            Application.runInBackground = true;
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The null check covers objects destroyed before their Start ran, such as the duplicate
    /// removed in Awake, whose manager was never created.
    /// </summary>
    private void OnDestroy()
    {
        if (manager != null)
        {
            manager.Close();
        }
    }

    /// <summary>
    /// Joins the entries with '/' and no trailing separator, e.g. {"a","b","c"} gives "a/b/c";
    /// receivers split on the same character. Needs at least one element, because on an empty array
    /// the final read uses index -1 and throws.
    /// </summary>
    private string getStringFromArray(string[] _string)
    {
        string s = string.Empty;

        for (int i = 0; i < _string.Length - 1; i++)
        {
            s += _string[i] + "/";
        }

        s += _string[_string.Length - 1];
        return s;
    }

    //INICIALIZACION DEL NETWORK MANAGER

    public void Start()
    {
        // AutoConnect is off, so nothing connects until ConnectToServer calls Open. The library's
        // own reconnection is capped at two attempts, and only the WebSocket transport is used.
        SocketOptions options = new SocketOptions();
        options.AutoConnect = false;
        options.Reconnection = true;
        options.ReconnectionAttempts = 2;
        options.ConnectWith = BestHTTP.SocketIO.Transports.TransportTypes.WebSocket;

        // The manager is built here, not in Awake, so ConnectToServer and every Emit must come
        // after this Start has run.
        manager = new SocketManager(new System.Uri(serverIP), options);
    }


    /// <summary>
    /// Cierra el Socket y limpia el player data
    /// </summary>
    public void LogOut()
    {
        // Resets match flags first. The rest of LogOut closes the socket, clears the friend UI,
        // returns to Login, and replaces the stats and both player objects with fresh instances.
        CleanUser();

        manager.Close();

        FriendListManager.instance.DeleteAllFriendPanels();

        FriendListManager.instance.CloseAll();


        // Skips reloading Login when already there. LoadScene takes effect at the end of the
        // frame, so the lines below still run in the current scene.
        if(SceneManager.GetActiveScene().name != "Login")
        {
            SceneManager.LoadScene("Login");
        }

        // Removes only the stored password. Other PlayerPrefs keys are kept.
        PlayerPrefs.DeleteKey("Password");

        PlayerData.instance.stats = new Stats();

        PlayerData.instance.localPlayer = new MowPlayer();
        PlayerData.instance.oponentPlayer = new MowPlayer();

        // Stops this object's TimeOut and LoadMainMenu coroutines. When TimeOut itself calls
        // LogOut, this also ends that coroutine.
        StopAllCoroutines();

        PlayerData.instance.GetComponent<AchievementManager>().CleanAchievements();
    }

    /// <summary>
    /// Limpia los datos del playerdata
    /// </summary>
    public void CleanUser()
    {
        // Clears the waiting, ready, loaded, host and tutorial flags and replaces the opponent
        // with a blank MowPlayer. The local player's name, deck and room are kept. JoinRoom,
        // JoinRankedRoom, LogOut, Disconnect and OtherPlayerDisconnect all run it before going on.
        PlayerData.instance.isWaitingForPlayer = false;
        PlayerData.instance.isWaitingForServer = false;

        PlayerData.instance.localPlayer.hasLoaded = false;
        PlayerData.instance.localPlayer.isReady = false;
        PlayerData.instance.isHost = false;
        PlayerData.instance.hasCompletedAdvancedTutorial = false;
        PlayerData.instance.hasCompletedBasicTutorial = false;
        PlayerData.instance.firstLoginAfterTutorial = false;
        PlayerData.instance.goBackToMenuAfterTutorial = false;
        PlayerData.instance.oponentPlayer = new MowPlayer();
    }

    public void RequestAIMatch()
    {
        // The server answers with joined ai room, whose handler OnJoinAIRoom calls StartAIMatch.
        manager.Socket.Emit("request ai room");
    }

    public void StartAIMatch()
    {
        // The local client is host because the opponent is local. All three decks are built and
        // shuffled here, and unlike StartMatch none are sent with send cards.
        PlayerData.instance.isHost = true;


        // Tells the server this player is InMatch for each friend. The usernames are copied out of
        // PlayerData.friendList in list order.
        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);
        data.Add("status", "InMatch");

        manager.Socket.Emit("set player status", data);


        List<string> cards = new List<string>();

        // Expands each community entry into numberOfCopies IDs by appending the copy index as
        // text. For example, cardID "C" with 3 copies adds "C0", "C1" and "C2", and an entry with
        // zero copies adds nothing.
        foreach (CommunityCardValues CCV in PlayerData.instance.communityCards)
        {
            for (int i = 0; i < CCV.numberOfCopies; i++)
            {
                string cardID = CCV.cardID + i;
                cards.Add(cardID);
            }
        }

        // Copies into a new array, so communityDeck is replaced on every match rather than
        // extended.
        PlayerData.instance.communityDeck = new string[cards.Count];

        for (int i = 0; i < cards.Count; i++)
        {
            PlayerData.instance.communityDeck[i] = cards[i];
        }

        // The AI opponent is pre-marked loaded and ready, so the match does not wait for hasLoaded
        // or ready messages. isAI lets OnAlreadySelectedStartingPlayer start its turn.
        PlayerData.instance.oponentPlayer.playerName = "Machine";
        PlayerData.instance.oponentPlayer.faction = "razorcorp";
        PlayerData.instance.oponentPlayer.hasLoaded = true;
        PlayerData.instance.oponentPlayer.isReady = true;
        PlayerData.instance.oponentPlayer.isAI = true;
        // Fixed AI deck. Its first ID starts with 02, the prefix that JoinRoom maps to razorcorp,
        // which matches the faction set above.
        PlayerData.instance.oponentPlayer.cards = new string[] { "02-3-004", "02-3-005", "02-2-006", "02-2-009", "02-2-012", "02-2-005", "02-2-008", "02-4-007", "02-4-016", "02-4-017", "02-4-019", "02-4-022", "02-1-011", "02-1-010", "02-1-017", "02-1-005", "02-1-004", "02-1-003", "02-1-006", "02-1-017" };

        // Each shuffle reorders the array in place, so the deck arrays held by PlayerData change
        // order. Each array must be non-null.
        ShuffleDeck(PlayerData.instance.localPlayer.cards);
        ShuffleDeck(PlayerData.instance.oponentPlayer.cards);
        ShuffleDeck(PlayerData.instance.communityDeck);

        PlayerData.instance.currentMatch.currentFaction = PlayerData.instance.selectedDeck.factions;
        // Unlike OnJoinRoom, where the room comes from the server, the room name here is made
        // locally from the player name plus "machine".
        PlayerData.instance.localPlayer.room = PlayerData.instance.localPlayer.playerName + "machine";

        // Hands off to SceneLoader with scene index 4, the same index StartMatch uses.
        SceneLoader.instance.scene = 4;
        SceneLoader.instance.ChangeScene();
    }

    /// <summary>
    /// Empieza la partida con los valores ingresados
    /// </summary>
    public void StartMatch()
    {

        // Runs on both clients when a match starts. Only the host builds, shuffles and sends the
        // three decks; the other client gets them through OnReceivedCards.
        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for(int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);
        data.Add("status", "InMatch");

        manager.Socket.Emit("set player status", data);

        // isHost comes from OnOtherJoinedRoom or InviteFriendToMatch. A non-host goes straight to
        // the faction and scene change.
        if (PlayerData.instance.isHost) {

            //Comunity
            List<string> cards = new List<string>();

            foreach(CommunityCardValues CCV in PlayerData.instance.communityCards)
            {
                for(int i = 0; i < CCV.numberOfCopies; i++)
                {
                    string cardID = CCV.cardID + i;
                    cards.Add(cardID);
                }
            }

            PlayerData.instance.communityDeck = new string[cards.Count];

            for (int i = 0; i < cards.Count; i++)
            {
                PlayerData.instance.communityDeck[i] = cards[i];
            }

            // The decks are shuffled before sending, so both clients use the host's order once
            // OnReceivedCards copies it on the other side.
            ShuffleDeck(PlayerData.instance.localPlayer.cards);
            ShuffleDeck(PlayerData.instance.oponentPlayer.cards);
            ShuffleDeck(PlayerData.instance.communityDeck);

            data = new Dictionary<string, object>();

            // Decks go out as '/'-joined strings that OnReceivedCards splits back. The keys are
            // named from the host's view, so the receiver swaps localCards and opponentCards.
            string localCards = getStringFromArray(PlayerData.instance.localPlayer.cards);
            string opponentCards = getStringFromArray(PlayerData.instance.oponentPlayer.cards);

            string community = getStringFromArray(PlayerData.instance.communityDeck);

            Debug.Log("sending cards: " + community);
            data.Add("localCards", localCards);
            data.Add("opponentCards", opponentCards);
            data.Add("community", community);


            manager.Socket.Emit("send cards", data);
        }

        // Each client takes the faction of its own selected deck before the scene changes.
        PlayerData.instance.currentMatch.currentFaction = PlayerData.instance.selectedDeck.factions;

        SceneLoader.instance.scene = 4;
        SceneLoader.instance.ChangeScene();
    }

    /// <summary>
    /// Acknowledges an opponent action to the server. OnOpponentSentAction calls it before applying
    /// the action.
    /// </summary>
    public void ReceivedAction()
    {
        manager.Socket.Emit("received action");
    }

    /// <summary>
    /// Makes 100 passes of a swap shuffle. At each index t it swaps with a random index r from t to
    /// the last element, because the int overload of Random.Range excludes its upper bound. With 3
    /// cards: t=0 swaps with 0..2, t=1 with 1..2, and t=2 with itself. An empty array is left as
    /// is.
    /// </summary>
    void ShuffleDeck(string[] _cards)
    {
        for(int i = 0; i < 100; i++) {
            for (int t = 0; t < _cards.Length; t++)
            {
                string tmp = _cards[t];
                int r = UnityEngine.Random.Range(t, _cards.Length);
                _cards[t] = _cards[r];
                _cards[r] = tmp;
            }
        }
    }


    //============SOCKET MESSAGES============
    /// <summary>
    /// Inicializa el NetowrkManager y todos los mensajes
    /// </summary>
    public void ConnectToServer()
    {
        // Opens the connection and then binds each server event name to its handler. The names
        // must match the server's strings exactly, including case and spaces.
        manager.Open();
        manager.Socket.On("play", OnPlay);
        manager.Socket.On("get client", OnGetClient);
        manager.Socket.On("account is connected", OnAccountIsConnected);
        // The library's error event rather than a named server message, routed to OnError.
        manager.Socket.On(SocketIOEventTypes.Error, OnError);
        manager.Socket.On("reconnect", OnReconnect);
        manager.Socket.On("reconnecting", OnReconnecting);
        manager.Socket.On("reconnect_attempt", OnReconnectAttempt);
        manager.Socket.On("try reconnect", OnTryReconnect);
        manager.Socket.On("connect", OnConnect);
        manager.Socket.On("disconnect", OnDisconnect);
        manager.Socket.On("real disconnect", OnRealDisconnect);
        manager.Socket.On("joined ai room", OnJoinAIRoom);
        manager.Socket.On("joined room", OnJoinRoom);
        manager.Socket.On("other joined room", OnOtherJoinedRoom);
        manager.Socket.On("received cards", OnReceivedCards);
        manager.Socket.On("Opponent has loaded", OnOpponentHasLoaded);
        manager.Socket.On("other player disconnected", OnOtherPlayerDisconnect);
        manager.Socket.On("Opponent is ready", OnOpponentIsReady);
        manager.Socket.On("Already selected starting player", OnAlreadySelectedStartingPlayer);
        manager.Socket.On("Opponent sent action", OnOpponentSentAction);
        manager.Socket.On("Surrender", OnSurrender);
        manager.Socket.On("End Game", OnEndGame);
        manager.Socket.On("buy accepted", OnBuyAccepted);
        manager.Socket.On("starting deck bought", OnStartingDeckBought);
        manager.Socket.On("friend challenge request", OnFriendChallengeRequest);
        manager.Socket.On("friend cant receive challenges", OnFriendCantReceiveChallenges);
        manager.Socket.On("friend challenge accepted", OnFriendChallengeAccepted);
        manager.Socket.On("set friend ready", OnSetFriendReady);
        manager.Socket.On("start friend match", OnStartFriendMatch);
        manager.Socket.On("decline friend challenge", OnDeclineFriendChallenge);
        manager.Socket.On("cancel friend challenge", OnCancelFriendChallenge);
        manager.Socket.On("timeOut", OnTimeOut);
        manager.Socket.On("timeStart", OnTimeStart);
        manager.Socket.On("timeBankOut", OnTimeBankOut);
        manager.Socket.On("remainingTime", OnRemainingTime);
        manager.Socket.On("remainingBankTime", OnRemainingBankTime);
        manager.Socket.On("get all friends status", OnGetAllFriendsStatus);
        manager.Socket.On("set other player status", OnSetOtherPlayerStatus);
        manager.Socket.On("set other player avatar", OnSetOtherPlayerAvatar);
        manager.Socket.On("new friendship", OnNewFriendship);
        manager.Socket.On("other player deleted you", OnOtherPlayerDeletedYou);
        manager.Socket.On("other player added you", OnOtherPlayerAddeddYou);
        manager.Socket.On("receive chat message", OnReceiveChatMessage);
        manager.Socket.On("matchmaking canceled", OnMatchMakingCanceled);

        // Announces the player with play. The server's play reply triggers OnPlay, which checks
        // the version and starts LoadMainMenu.
        SendPlayerDataToServer();

        PlayerData.instance.roundSelected = 8;

        // Starts the 30-second login watchdog. If the friend-list and friend-request flags are not
        // both set by then while still on Login, the player is logged out.
        StartCoroutine(TimeOut());
    }

    /// <summary>
    /// Manda los datos del player que lo espera a en la sala y cuando este lo recibe filtra los datos del mismo y los añade a la lista del otro player
    /// </summary>
    /// 
    public void SendPlayerDataToServer()
    {
        // Sends the name, the avatar converted to a string, and MMR, level and experience as
        // numbers.
        string playerName = PlayerData.instance.localPlayer.playerName;
        string playerAvatar = PlayerData.instance.localPlayer.playerAvatar.ToString();
        int playerMMR = PlayerData.instance.localPlayer.mmr;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("name", playerName);
        data.Add("avatar", playerAvatar);
        data.Add("mmr", playerMMR);
        data.Add("level", PlayerData.instance.localPlayer.level);
        data.Add("experience", PlayerData.instance.localPlayer.experience);

        manager.Socket.Emit("play", data);
    }

    /// <summary>
    /// Como el OnPlay, manda la señal al server de que el jugador quiere ingresar a una sala
    /// </summary>
    /// <param name="_cards"></param>
    /// <param name="roomType"></param>
    public void JoinRoom(string[] _cards, string roomType)
    {
        // Counts one Search Match toward achievements, using the GameObject named PlayerData,
        // which must exist in the scene.
        GameObject.Find("PlayerData").GetComponent<AchievementManager>().UpdateAchievement("Search Match", 1);
        // Clears flags left from any earlier match before requesting a room, including isHost,
        // which OnOtherJoinedRoom may set again.
        CleanUser();

        string playerName = PlayerData.instance.localPlayer.playerName;
        string playerAvatar = PlayerData.instance.localPlayer.playerAvatar.ToString();
        int playerMMR = PlayerData.instance.localPlayer.mmr;
        string faction = string.Empty;

        string _cardsID = string.Empty;

        // Joins the chosen deck with '/' the same way as getStringFromArray. An empty _cards array
        // makes the final read at index -1 throw.
        for (int i = 0; i < _cards.Length - 1; i++)
        {
            _cardsID += _cards[i] + "/";
        }

        _cardsID += _cards[_cards.Length - 1];




        // The faction comes from the first card of the local player's stored deck, not from
        // _cards. The text before the first '-' is parsed as a number, e.g. "02-3-004" gives 2 and
        // so razorcorp. Non-numeric text makes Convert.ToInt32 throw.
        string[] tmp = PlayerData.instance.localPlayer.cards[0].Split('-');

        int factionNumber = System.Convert.ToInt32(tmp[0]);

        // Clamping keeps the number in 1..4, so 0 maps to alphaguard and 7 to dawnlight. The four
        // branches cover that range, so faction always ends up set.
        factionNumber = Mathf.Clamp(factionNumber, 1, 4);

        if (factionNumber == 1) {
            faction = "alphaguard";
        }
        else if (factionNumber == 2) {
            faction = "razorcorp";
        }
        else if (factionNumber == 3) {
            faction = "shadowcell";
        }
        else if (factionNumber == 4) {
            faction = "dawnlight";
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("name", playerName);
        data.Add("roomType", roomType);
        data.Add("avatar", playerAvatar);
        data.Add("mmr", playerMMR);
        data.Add("cards", _cardsID);
        data.Add("faction", faction);

        // Requests a room. The server later answers with joined room, other joined room or
        // matchmaking canceled.
        manager.Socket.Emit("player requestRoom", data);

        // Shows the matchmaking panel found by name and restarts its timer. This relies on child 0
        // being the panel and that panel's child 2 holding MatchmakingUI, so reordering the
        // hierarchy breaks the lookup.
        GameObject canvas = GameObject.Find("Matchmaking UI");
        canvas.transform.GetChild(0).gameObject.SetActive(true);
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().timerTicks = 0;
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().lookingForRoom = true;
        isInMatchmaking = true;

        FindObjectOfType<UIManagerMainMenu>().EnableMatchMakingBloquers();
    }

    /// <summary>
    /// Como el OnPlay, manda la señal al server de que el jugador quiere ingresar a una sala
    /// </summary>
    /// <param name="_cards"></param>
    public void JoinRankedRoom(string[] _cards)
    {
        // Same flow as JoinRoom, but it emits player requestRankedRoom without roomType or faction
        // and does not update the Search Match achievement.
        CleanUser();

        string playerName = PlayerData.instance.localPlayer.playerName;
        string playerAvatar = PlayerData.instance.localPlayer.playerAvatar.ToString();
        int playerMMR = PlayerData.instance.localPlayer.mmr;

        string _cardsID = string.Empty;

        for (int i = 0; i < _cards.Length - 1; i++)
        {
            _cardsID += _cards[i] + "/";
        }

        _cardsID += _cards[_cards.Length - 1];


        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("name", playerName);
        data.Add("avatar", playerAvatar);
        data.Add("mmr", playerMMR);
        data.Add("cards", _cardsID);

        manager.Socket.Emit("player requestRankedRoom", data);

        GameObject canvas = GameObject.Find("Matchmaking UI");
        canvas.transform.GetChild(0).gameObject.SetActive(true);
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().timerTicks = 0;
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().lookingForRoom = true;
        isInMatchmaking = true;

        FindObjectOfType<UIManagerMainMenu>().EnableMatchMakingBloquers();
    }

    /// <summary>
    /// Solicita la compra de item
    /// </summary>
    /// <param name="_code"></param>
    /// <param name="_currency"></param>
    public void BuyItem(string _code, string _currency)
    {
        // Sends the item code and the currency type. The server's buy accepted reply reaches
        // OnBuyAccepted, which finishes the purchase in StoreController.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("code", _code);
        data.Add("type", _currency);

        manager.Socket.Emit("buy item", data);
    }

    /// <summary>
    /// Manda un pedido para desbloquear el starting deck especificado
    /// </summary>
    /// <param name="faction"></param>
    public void UnlockStartingDeck(string faction)
    {
        // The server's starting deck bought reply is handled by OnStartingDeckBought, which adds
        // the faction to unlocked_decks.
        manager.Socket.Emit("buy starting deck", faction);
    }

    /// <summary>
    /// Manda al servidor el nombre de la persona a la que se le envio la invitación
    /// </summary>
    public void InviteFriendToMatch(string _playerName)
    {
        // The inviter becomes host, so its StartMatch builds and sends the decks once the friend
        // match starts.
        PlayerData.instance.isHost = true;
        manager.Socket.Emit("send friend challenge request", _playerName);
    }

    /// <summary>
    /// Manda al servidor la aceptación de la  invitación
    /// </summary>
    /// <param name="_playerName"></param>
    public void AcceptFriendChallenge(string _playerName)
    {
        // Leaves any matchmaking queue before accepting. The accepting side is set to non-host so
        // only the inviter sends the decks.
        CancelMatchMaking();
        PlayerData.instance.isHost = false;
        manager.Socket.Emit("accept friend challenge", _playerName);
    }

    /// <summary>
    /// Manda al servidor el rechazo de la invitación
    /// </summary>
    /// <param name="_playerName"></param>
    public void DeclineFriendChallenge(string _playerName)
    {
        manager.Socket.Emit("decline friend challenge", _playerName);
    }

    /// <summary>
    /// Manda al server la cancelación de la invitación
    /// </summary>
    /// <param name="_playerName"></param>
    public void CancelFriendChallenge(string _playerName)
    {
        manager.Socket.Emit("cancel friend challenge", _playerName);
    }

    /// <summary>
    /// Envia los datos al oponente en en frind match
    /// </summary>
    /// <param name="_cards"></param>
    public void SendInformationToFriend(string[] _cards)
    {
        // Builds the same name, avatar, MMR, '/'-joined cards and faction payload as JoinRoom,
        // minus roomType. It uses the same faction rule from the stored deck's first card and has
        // the same empty-array precondition.
        string playerName = PlayerData.instance.localPlayer.playerName;
        string playerAvatar = PlayerData.instance.localPlayer.playerAvatar.ToString();
        int playerMMR = PlayerData.instance.localPlayer.mmr;
        string faction = string.Empty;

        string _cardsID = string.Empty;

        for (int i = 0; i < _cards.Length - 1; i++)
        {
            _cardsID += _cards[i] + "/";
        }

        _cardsID += _cards[_cards.Length - 1];




        string[] tmp = PlayerData.instance.localPlayer.cards[0].Split('-');

        int factionNumber = System.Convert.ToInt32(tmp[0]);

        factionNumber = Mathf.Clamp(factionNumber, 1, 4);

        if (factionNumber == 1)
        {
            faction = "alphaguard";
        }
        else if (factionNumber == 2)
        {
            faction = "razorcorp";
        }
        else if (factionNumber == 3)
        {
            faction = "shadowcell";
        }
        else if (factionNumber == 4)
        {
            faction = "dawnlight";
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("name", playerName);
        data.Add("avatar", playerAvatar);
        data.Add("mmr", playerMMR);
        data.Add("cards", _cardsID);
        data.Add("faction", faction);

        manager.Socket.Emit("send information to friend", data);
    }

    /// <summary>
    /// Manda al server un mensaje diciendo que el jugador ya cargo las cartas
    /// </summary>
    public void PlayerHasLoaded()
    {
        // The opponent learns of this through Opponent has loaded, which sets
        // oponentPlayer.hasLoaded in OnOpponentHasLoaded.
        manager.Socket.Emit("send hasLoaded");
    }

    /// <summary>
    /// Manda un mensaje para salir del matchmaking
    /// </summary>
    public void CancelMatchMaking()
    {
        // Clears isInMatchmaking at once. The panel and menu blockers are reset later, when the
        // server answers with matchmaking canceled.
        Debug.Log("Cancel matchmaking");
        isInMatchmaking = false;
        manager.Socket.Emit("cancel queue");
    }

    /// <summary>
    /// Envia un mensaje diciendo que el jugado esta listo y envia en que orden quiere las cartas
    /// </summary>
    /// <param name="_cardPositions"></param>
    public void PlayerIsReady(string _cardPositions)
    {
        // _cardPositions reaches the opponent as the '-'-separated positions that
        // OnOpponentIsReady parses to place the first three cards.
        manager.Socket.Emit("send ready", _cardPositions);
    }

    /// <summary>
    /// Envia un string de que jugador es el que quiere jugar primero
    /// </summary>
    /// <param name="_StartingPlayer"></param>
    public void SelectedStartingPlayer(string _StartingPlayer)
    {
        // Sends "sender/startingPlayer". OnAlreadySelectedStartingPlayer reads the part after the
        // '/' as the name of the player who starts.
        string sender = PlayerData.instance.localPlayer.playerName + "/" + _StartingPlayer;

        manager.Socket.Emit("selected starting player", sender);
    }
    
    /// <summary>
    /// Envia un string con la accion que se realizo
    /// </summary>
    /// <param name="_action"></param>
    public void SendAction(string _action)
    {
        manager.Socket.Emit("send action", _action);
    }

    /// <summary>
    /// Envia un mensaje de surrender
    /// </summary>
    public void Surrender()
    {
        manager.Socket.Emit("surrender");
    }

    /// <summary>
    /// Envia un mensaje de fin de juego con win o lose
    /// </summary>
    /// <param name="_result"></param>
    public void EndGame(string _result)
    {
        // Reports the result and then tells friends the status MatchEnded. The server's End Game
        // reply is handled by OnEndGame.
        manager.Socket.Emit("end game", _result);

        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);
        data.Add("status", "MatchEnded");

        manager.Socket.Emit("set player status", data);
    }

    /// <summary>
    /// Runs on AvatarManager.OnAvatarChanged. The avatar value is sent as it is, while the play and
    /// room payloads convert it to a string.
    /// </summary>
    public void SetFriendAvatar()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);
        data.Add("avatar", PlayerData.instance.localPlayer.playerAvatar);

        manager.Socket.Emit("set player avatar", data);
    }

    /// <summary>
    /// Recibe la lista de amigos y pide el status de cada uno
    /// </summary>
    /// <param name="_friendList"></param>
    public void GetFriendsStatus(string _friendList)
    {
        // The reply get all friends status arrives in OnGetAllFriendsStatus with names and
        // statuses as '/'-joined strings.
        manager.Socket.Emit("get all friends status", _friendList);
    }

    /// <summary>
    /// Envia una solicitud de amistad
    /// </summary>
    /// <param name="_friendName"></param>
    public void SendFriendRequest(string _friendName)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("friend", _friendName);
        data.Add("localPlayer", PlayerData.instance.localPlayer.playerName);

        manager.Socket.Emit("send friend request", data);
    }

    /// <summary>
    /// Acepta la solicitud de amistad
    /// </summary>
    /// <param name="_friendName"></param>
    public void AcceptFriend(string _friendName)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("friend", _friendName);
        data.Add("localPlayer", PlayerData.instance.localPlayer.playerName);

        manager.Socket.Emit("accept friend", data);
    }

    /// <summary>
    /// Manda al server la accion realizada
    /// </summary>
    /// <param name="data"></param>
    public void SendTurnData(Dictionary<string, object> data, string factionPlays)
    {
        // The turn dictionary and factionPlays are sent as two separate event arguments.
        manager.Socket.Emit("send turn data", data, factionPlays);
    }

    /// <summary>
    /// Envia al server que se mando un mensaje
    /// </summary>
    /// <param name="_friendName"></param>
    /// <param name="_chatMessage"></param>
    public void SendChatMessage(string _friendName, string _chatMessage)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("friend", _friendName);
        data.Add("message", _chatMessage);

        manager.Socket.Emit("send chat message", data);
        Debug.Log("Send Chat Message");
    }

    /// <summary>
    /// Elimina de la lista de amigos el amigo seleccionado
    /// </summary>
    /// <param name="_friendName"></param>
    public void DeleteFriend(string _friendName)
    {
        // Only notifies the server. This method changes neither the friend panels nor
        // PlayerData.friendList.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("friend", _friendName);
        data.Add("localPlayer", PlayerData.instance.localPlayer.playerName);

        manager.Socket.Emit("delete friend", data);
    }

    public void UnlockCard(string selectedCards)
    {
        manager.Socket.Emit("unlock cards", selectedCards);
    }

    public void DuplicatedCard(int amount)
    {
        manager.Socket.Emit("duplicated card", amount);
    }

    //============LOS OnEvent============

    //Activa las alertas
    void OnError(Socket socket, Packet packet, params object[] args)
    {
        // On Login, the first error opens the internet-problem alert once. In other scenes an
        // alert offers Disconnect. In both cases isConnected is cleared.
        Error error = args[0] as Error;

        if(SceneManager.GetActiveScene().name == "Login" && !errorLoading)
        {
            errorLoading = true;
            GameObject.Find("Database Manager").GetComponent<DataBaseManager>().OpenInternetProblemAlert();
        }

        // Only logs the error category; nothing after this depends on it.
        switch (error.Code)
        {
            case SocketIOErrors.User:
                Debug.Log("Exception in an event handler!");
                break;
            case SocketIOErrors.Internal:
                Debug.Log("Internal error!");
                break;
            default:
                Debug.Log("Server error!");
                break;
        }

        isConnected = false;

        if (SceneManager.GetActiveScene().name != "Login")
        {
            Debug.Log("ERRORRORORO");
            MowAlertManager.CreateAlert("ERROR",
                                        "Connection with the server has been lost.", Disconnect);
        }
        
    }

    //Perdida de conexion con el server
    public void Disconnect()
    {
        // Callback of the connection-lost alerts. It resets the attempt counter and match flags,
        // closes the socket and loads Login. Unlike LogOut, it keeps the stats, player objects and
        // stored password, and it does not delete friend panels.
        reconnect_attempt = 0;
        isConnected = false;

        CleanUser();

        manager.Close();

        FriendListManager.instance.CloseAll();

        SceneManager.LoadScene("Login");


    }

    /// <summary>
    /// Library connect event. It resets the attempt counter so a later run of drops starts counting
    /// from zero.
    /// </summary>
    void OnConnect(Socket socket, Packet packet, params object[] args)
    {
        reconnect_attempt = 0;
        isConnected = true;
        Debug.Log("ON CONNECT");
    }

    void OnDisconnect(Socket socket, Packet packet, params object[] args)
    {
        isConnected = false;
        // Only on MainMenu does a drop hide the matchmaking panel and remove the menu blockers. In
        // other scenes only isConnected changes.
        if(SceneManager.GetActiveScene().name == "MainMenu")
        {
            GameObject canvas = GameObject.Find("Matchmaking UI");
            canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().timerTicks = 0;
            canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().lookingForRoom = true;
            isInMatchmaking = false;
            canvas.transform.GetChild(0).gameObject.SetActive(false);

            FindObjectOfType<UIManagerMainMenu>().DisableMatchMakingBloquers();
        }
    }

    /// <summary>
    /// Server-sent disconnect, separate from the transport-level disconnect. Outside Login it
    /// always offers the alert that runs Disconnect.
    /// </summary>
    void OnRealDisconnect(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("ON REAL DISCONNECT");
        isConnected = false;

        if (SceneManager.GetActiveScene().name != "Login")
        {
            MowAlertManager.CreateAlert("ERROR",
                                        "Connection with the server has been lost.", Disconnect);

        }
    }

    /// <summary>
    /// After the library reconnects, this rebuilds the session on the server by emitting resync.
    /// The payload holds identity, room, the selected deck's IDs, friends, queue state and match
    /// type. It then reloads friends and marks the connection up.
    /// </summary>
    void OnReconnect(Socket socket, Packet packet, params object[] args)
    {

        // ===== Datos del jugador =====
        string playerName           = PlayerData.instance.localPlayer.playerName;
        string playerAvatar         = PlayerData.instance.localPlayer.playerAvatar.ToString();
        string room                 = PlayerData.instance.localPlayer.room;
        int playerMMR               = PlayerData.instance.localPlayer.mmr;

        int level                   = PlayerData.instance.localPlayer.level;
        int experience              = PlayerData.instance.localPlayer.experience;

        string[] friendList         = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < friendList.Length; i++)
        {
            friendList[i] = PlayerData.instance.friendList[i].username;
        }

        string _cardsID             = string.Empty;

        // The guard avoids reading index -1 on an empty deck. With no faction cards, cards is sent
        // as an empty string.
        if (PlayerData.instance.selectedDeck.factionCardsID.Count > 0)
        {
            for (int i = 0; i < PlayerData.instance.selectedDeck.factionCardsID.Count - 1; i++)
            {
                _cardsID += PlayerData.instance.selectedDeck.factionCardsID[i] + "/";
            }

            _cardsID += PlayerData.instance.selectedDeck.factionCardsID[PlayerData.instance.selectedDeck.factionCardsID.Count - 1];
        }
        // =======================
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("name",                playerName);
        data.Add("avatar",              playerAvatar);
        data.Add("mmr",                 playerMMR);
        data.Add("room",                room);
        data.Add("cards",               _cardsID);
        data.Add("level",               level);
        data.Add("experience",          experience);
        data.Add("friends",             friendList);

        data.Add("inMatchMaking",       isInMatchmaking);
        data.Add("matchType",           PlayerData.instance.currentMatch.type.ToString());

        manager.Socket.Emit("resync", data);

        FriendListManager.instance.LoadFriends();
        isConnected = true;
    }

    void OnReconnectAttempt(Socket socket, Packet packet, params object[] args)
    {
        // From the second attempt on, the connection counts as lost and, outside Login, the
        // connection-lost alert is shown again on each later attempt.
        reconnect_attempt++;

        if(reconnect_attempt >= 2)
        {
            isConnected = false;
            if (SceneManager.GetActiveScene().name != "Login")
            {
                Debug.Log("DESCONECTADO POR RECONNECT ATTEMP");
                
                MowAlertManager.CreateAlert("ERROR",
                                            "Connection with the server has been lost.", Disconnect);
            }
        }
        Debug.Log("ON RECONNECT ATTEMPT");
    }

    void OnReconnecting(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("ON RECONNECTING");
    }

    void OnTryReconnect(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("TRY RECONNECT");
    }

    /// <summary>
    /// Vuelve al Main Menu al momento de perder la conexion con el server
    /// </summary>
    public void OtherPlayerDisconnect()
    {
        // Clears match flags, tells friends MatchEnded and loads MainMenu. OnOtherPlayerDisconnect
        // only shows an alert with no callback, so it does not call this method.
        CleanUser();

        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);
        data.Add("status", "MatchEnded");

        manager.Socket.Emit("set player status", data);

        SceneManager.LoadScene("MainMenu");
    }

    void OnOtherPlayerDisconnect(Socket socket, Packet packet, params object[] args)
    {
        MowAlertManager.CreateAlert("ERROR", "Connection with the opponent has been lost.");
    }

    //Si la cuenta ya esta online desconecta al Player
    void OnAccountIsConnected(Socket socket, Packet packet, params object[] args)
    {
        // Another session holds this account. The alert is shown, coroutines such as TimeOut are
        // stopped so they cannot log out later, and the socket is closed without a scene change.
        DataBaseManager db = GameObject.Find("Database Manager").GetComponent<DataBaseManager>();

        db.ShowAlert("ERROR", "That account is already online!");
        StopAllCoroutines();

        manager.Close();


    }

    void OnFriendCantReceiveChallenges(Socket socket, Packet packet, params object[] args)
    {
        GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().FriendCantReceiveChallenges();
    }

    void OnBuyAccepted(Socket socket, Packet packet, params object[] args)
    {
        // Finds StoreController by type, so one must be loaded in the current scene.
        FindObjectOfType<StoreController>().FinishBuy();
    }

    void OnStartingDeckBought(Socket socket, Packet packet, params object[] args)
    {
        // args[0] is the faction name. After it is added to unlocked_decks, the unlocked cards and
        // decks are fetched again.
        MowAlertManager.CreateAlert("ALERT", args[0].ToString() + " Starter Deck Unlocked");
        PlayerData.instance.localPlayer.unlocked_decks.Add(args[0].ToString());
        PlayerData.instance.GetPlayerUnlockedCards();
        PlayerData.instance.GetPlayerDecks();
    }

    /// <summary>
    /// Me llega cuando a mi mi invidan a un amigo
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnFriendChallengeRequest(Socket socket, Packet packet, params object[] args)
    {
        // args[0] is the challenger's name, passed on to FriendMatchInviteManager.
        GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().ReceivedFriendChallenge(args[0].ToString());
    }

    /// <summary>
    /// Me llega a mi cuando el amigo a aceptado
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnFriendChallengeAccepted(Socket socket, Packet packet, params object[] args)
    {
        // Opens deck selection on this client through the FriendInviteManager object, which must
        // exist in the scene.
        GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().OpenDeckSelector();
    }

    /// <summary>
    /// Me llega cuando el otro jugador esta listo para empezar
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnSetFriendReady(Socket socket, Packet packet, params object[] args)
    {
        // Stores the friend's name, avatar, MMR, level and '/'-split deck as the opponent and
        // marks it ready. The new MowPlayer replaces the old one, so isReady must be set after the
        // assignment.
        Debug.Log("On Set Friend Ready");
        
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        string[] player2_cardsID = ((string)data["cards"]).Split('/');


        MowPlayer otherPlayer = new MowPlayer();

        otherPlayer.playerName = (string)data["name"];
        otherPlayer.playerAvatar = System.Convert.ToInt32(data["avatar"]);
        otherPlayer.mmr = System.Convert.ToInt32(data["mmr"]);
        otherPlayer.level = System.Convert.ToInt32(data["level"]);
        otherPlayer.cards = player2_cardsID;

        PlayerData.instance.oponentPlayer = otherPlayer;

        PlayerData.instance.oponentPlayer.isReady = true;


        // Only the client that sees both ready flags set here emits start friend match. The
        // server's reply runs OnStartFriendMatch.
        if(PlayerData.instance.localPlayer.isReady && PlayerData.instance.oponentPlayer.isReady)
        {
            manager.Socket.Emit("start friend match");
        }
    }

    /// <summary>
    /// Me llega a mi cuando hago start al match
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnStartFriendMatch(Socket socket, Packet packet, params object[] args)
    {
        // Both ready flags are cleared before StartMatch so a later challenge starts unready. The
        // host flag set by InviteFriendToMatch or AcceptFriendChallenge decides who sends the
        // decks.
        PlayerData.instance.localPlayer.isReady = false;
        PlayerData.instance.oponentPlayer.isReady = false;

        FriendListManager.instance.CloseAll();

        StartMatch();
    }

    /// <summary>
    /// Me llega a mi cuando yo rechazo la invitación .
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnDeclineFriendChallenge(Socket socket, Packet packet, params object[] args)
    {
        // Clears both ready flags so a challenge that did not go ahead cannot satisfy the start
        // check in OnSetFriendReady later.
        PlayerData.instance.localPlayer.isReady = false;
        PlayerData.instance.oponentPlayer.isReady = false;

        GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().OnChallengeWasDeclined();
    }

    /// <summary>
    /// Me llega a mi cuando el otro rechaza la invitacion
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnCancelFriendChallenge(Socket socket, Packet packet, params object[] args)
    {
        // Same reset as a declined challenge, then the invite manager is told it was canceled.
        PlayerData.instance.localPlayer.isReady = false;
        PlayerData.instance.oponentPlayer.isReady = false;

        GameObject.Find("FriendInviteManager").GetComponent<FriendMatchInviteManager>().OnChallengeWasCanceled();
    }

    /// <summary>
    /// Me llega a mi cuando ingreso en la aplicación
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnPlay(Socket socket, Packet packet, params object[] args)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        // A reply with fewer than two arguments skips the version check. Otherwise args[1] must
        // equal localVersion as text, and only then does LoadMainMenu start.
        if (args.Length < 2 || args[1].ToString() == localVersion)
        {
            StartCoroutine(LoadMainMenu());
        }
        else
        {
            GameObject.Find("Database Manager").GetComponent<DataBaseManager>().OpenDifferentVersionAlert();
        }
    }

    /// <summary>
    /// Logs the user name sent by the server and changes no state.
    /// </summary>
    void OnGetClient(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("OnGetClient");
        string userName = args[0].ToString();
        Debug.Log("Nombre: " + userName);
    }

    /// <summary>
    /// Me llega a mi cuando el otro player en el matchmaking ingreso a la sala
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnOtherJoinedRoom(Socket socket, Packet packet, params object[] args)
    {
        // Sent to the player already waiting when an opponent joins. args[0] holds the newcomer's
        // name, avatar, MMR, level and '/'-joined deck, and args[1] holds the room. Each numeric
        // field goes through Convert.ToInt32.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        string[] player2_cardsID = ((string)data["cards"]).Split('/');

        MowPlayer otherPlayer = new MowPlayer();

        otherPlayer.playerName = (string)data["name"];
        otherPlayer.playerAvatar = System.Convert.ToInt32(data["avatar"]);
        Debug.Log("1");
        otherPlayer.mmr = System.Convert.ToInt32(data["mmr"]);
        Debug.Log("2");
        otherPlayer.level = System.Convert.ToInt32(data["level"]);
        otherPlayer.cards = player2_cardsID;

        Debug.Log("Avatar: " + otherPlayer.playerAvatar);

        PlayerData.instance.oponentPlayer = otherPlayer;

        // This side becomes host and so sends the decks in StartMatch. The joining side's
        // OnJoinRoom leaves isHost as CleanUser cleared it.
        PlayerData.instance.isHost = true;
        PlayerData.instance.localPlayer.room = args[1].ToString();

        GameObject canvas = GameObject.Find("Matchmaking UI");
        // MatchFound on the matchmaking UI continues the flow, using the same child-index path as
        // JoinRoom.
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().MatchFound();
    }

    void OnJoinAIRoom(Socket socket, Packet packet, params object[] args)
    {
        StartAIMatch();
    }

    /// <summary>
    /// Me llega a mi cuando entro a una sala.
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnJoinRoom(Socket socket, Packet packet, params object[] args)
    {
        // Same parsing as OnOtherJoinedRoom, for the player who joins an existing room. This side
        // stays non-host and later receives the decks.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        string[] player2_cardsID = ((string)data["cards"]).Split('/');

        MowPlayer otherPlayer = new MowPlayer();

        otherPlayer.playerName = (string)data["name"];
        otherPlayer.playerAvatar = System.Convert.ToInt32(data["avatar"]);
        otherPlayer.mmr = System.Convert.ToInt32(data["mmr"]);
        otherPlayer.level = System.Convert.ToInt32(data["level"]);
        otherPlayer.cards = player2_cardsID;

        PlayerData.instance.oponentPlayer = otherPlayer;
        PlayerData.instance.localPlayer.room = args[1].ToString();

        GameObject canvas = GameObject.Find("Matchmaking UI");
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().MatchFound();
    }

    void OnMatchMakingCanceled(Socket socket, Packet packet, params object[] args)
    {
        // Server confirmation of cancel queue. It clears isInMatchmaking, hides the panel and
        // removes the menu blockers, the same reset as a disconnect on MainMenu.
        Debug.Log("Queue Canceled");
        GameObject canvas = GameObject.Find("Matchmaking UI");
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().timerTicks = 0;
        canvas.transform.GetChild(0).GetChild(2).GetComponent<MatchmakingUI>().lookingForRoom = true;
        isInMatchmaking = false;
        canvas.transform.GetChild(0).gameObject.SetActive(false);

        FindObjectOfType<UIManagerMainMenu>().DisableMatchMakingBloquers();
    }

    //GAME START

    /// <summary>
    /// Me llegan las cartas del server
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnReceivedCards(Socket socket, Packet packet, params object[] args)
    {
        // Runs on the non-host after the host's send cards. Because keys are from the host's view,
        // opponentCards become this player's deck and localCards the opponent's, each array sized
        // from its source. Example: host sends localCards "a/b" and opponentCards "c/d/e"; here
        // the local deck gets c, d, e and the opponent gets a, b.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        string[] community = ((string)data["community"]).Split('/');
        string[] opponentCards = ((string)data["opponentCards"]).Split('/');
        string[] localCards = ((string)data["localCards"]).Split('/');

        PlayerData.instance.communityDeck = new string[community.Length];
        PlayerData.instance.localPlayer.cards = new string[opponentCards.Length];
        PlayerData.instance.oponentPlayer.cards = new string[localCards.Length];

        community.CopyTo(PlayerData.instance.communityDeck, 0);
        opponentCards.CopyTo(PlayerData.instance.localPlayer.cards, 0);
        localCards.CopyTo(PlayerData.instance.oponentPlayer.cards, 0);
    }

    /// <summary>
    /// me llega cuando el otro jugador cargo las cartas y ya esta listo
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnOpponentHasLoaded(Socket socket, Packet packet, params object[] args)
    {
        PlayerData.instance.oponentPlayer.hasLoaded = true;
    }



    /// <summary>
    /// Me llega cuando el oponente esta listo para jugar
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnOpponentIsReady(Socket socket, Packet packet, params object[] args)
    {
        // args[0] is a '-'-separated list of positions such as "5-0-2". The first three cards of
        // P2FactionDeck are taken out, and each is put back at its position in the shortened deck.
        // With 20 cards, 17 remain: card 0 goes to 5, card 1 to 0 (pushing card 0 to 6), and card
        // 2 to 2. The deck must hold at least three cards.
        string data_cardsID = args[0].ToString();
        string[] cardsID = data_cardsID.Split('-');

        FactionCard[] tmp_FactionCard = new FactionCard[3];

        for (int i = 0; i < 3; i++)
        {
            tmp_FactionCard[i] = FactionManager.instance.P2FactionDeck[i];
        }

        for (int i = 0; i < 3; i++)
        {
            FactionManager.instance.P2FactionDeck.Remove(tmp_FactionCard[i]);
        }

        for (int i = 0; i < 3; i++)
        {
            
            // The deck grows by one after each insert, so in the example the clamp bound is 17,
            // then 18, then 19.
            int position = GetCardInsertIndex(cardsID, i, FactionManager.instance.P2FactionDeck.Count);
            Debug.Log(tmp_FactionCard[i].cardName + position);
            FactionManager.instance.P2FactionDeck.Insert(position, tmp_FactionCard[i]);
        }

        PlayerData.instance.oponentPlayer.isReady = true;

        Debug.Log("Oponent is ready... ");

        // Only the host starts RandomColorGenerator.StartSync, so one client drives it.
        if (PlayerData.instance.isHost)
        {
            Debug.Log("... and it's host...");

            RandomColorGenerator.instance.StartSync();
        }
            
    }


    /// <summary>
    /// Falls back to the slot number when the position is missing or not an integer, then clamps to
    /// 0..count. A value equal to count is valid for List.Insert and appends. Examples: {"x"} at
    /// slot 0 gives 0, slot 2 with two positions gives 2, and "99" with count 17 gives 17.
    /// </summary>
    private int GetCardInsertIndex(string[] _positions, int _slot, int _count)
    {
        int index;
        if (_slot >= _positions.Length || !int.TryParse(_positions[_slot], out index))
        {
            index = _slot;
        }
        return Mathf.Clamp(index, 0, _count);
    }

    /// <summary>
    /// Me llega cuando el otro jugado elijo primero y me da lo recibido al host
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="packet"></param>
    /// <param name="args"></param>
    void OnAlreadySelectedStartingPlayer(Socket socket, Packet packet, params object[] args)
    {
        //Recibe el nombre de quien comienza.
        //if == playerName comienza primero
        //sino el otro JUGADOR

        string data = args[0].ToString();
        // split[1] is the starting player's name from the "sender/startingPlayer" string that
        // SelectedStartingPlayer builds.
        string[] split = data.Split('/');

        if (PlayerData.instance.localPlayer.playerName == split[1])
        {
            GameManager.instance.inverseTurnOrder = false;
        }
        else
        {
            // When the opponent starts and is the AI, its turn begins here. A human opponent's
            // moves arrive through Opponent sent action.
            GameManager.instance.inverseTurnOrder = true;

            if (PlayerData.instance.oponentPlayer.isAI)
            {
                AIPlayerNew.instance.StartTurn();
            }
        }

        // Cleared in both branches so the local game stops waiting for the start decision.
        PlayerData.instance.isWaitingForPlayer = false;
    }

    void OnOpponentSentAction(Socket socket, Packet packet, params object[] args)
    {
        // The acknowledgement is emitted before handleActions runs, so it is sent even if handling
        // the action throws.
        ReceivedAction();
        PlayerData.instance.handleActions(args[0].ToString());
    }

    public void OnSurrender(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("Surrender: " + args[0].ToString());
        // args[0] names the player who surrendered. A name matching neither player shows no
        // message.
        if (args[0].ToString() == PlayerData.instance.localPlayer.playerName)
        {
            GameObject.Find("InGameMessages").GetComponent<MessageManager>().SendLocalSurrenderMessage();
        }
        else if (args[0].ToString() == PlayerData.instance.oponentPlayer.playerName)
        {
            GameObject.Find("InGameMessages").GetComponent<MessageManager>().SendOpponentSurrenderMessage();
        }
    }

    public void OnEndGame(Socket socket, Packet packet, params object[] args)
    {
        // Reads currency, experience and MMR gains with Convert.ToInt32 and refreshes stats. It
        // then instantiates one of three end screens by the result text, and any other result
        // shows none.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data = args[0] as Dictionary<string, object>;

        
        Debug.Log("On End Game: " + data["result"]);


        PlayerData.instance.currentMatch.currencyGained = System.Convert.ToInt32(data["common_currency"]);
        PlayerData.instance.currentMatch.experienceGained = System.Convert.ToInt32(data["experience"]);
        PlayerData.instance.currentMatch.mmrGained = System.Convert.ToInt32(data["mmr"]);
        PlayerData.instance.GetPlayerStats();

        if (data["result"].ToString() == "win")
        {
            Instantiate(Resources.Load<GameObject>("VictoryEndGameScreen"));
        }
        else if(data["result"].ToString() == "lose")
        {
            Instantiate(Resources.Load<GameObject>("DefeatEndGameScreen"));
        }
        else if(data["result"].ToString() == "tie")
        {
            Instantiate(Resources.Load<GameObject>("DrawEndGameScreen"));
        }
        
    }

    void OnTimeOut(Socket socket, Packet packet, params object[] args)
    {
        // The timer handlers do nothing while no TimerManager instance exists.
        if(TimerManager.instance != null)
            TimerManager.instance.TimeOut();
    }

    void OnTimeStart(Socket socket, Packet packet, params object[] args)
    {
        // Passes 120 to SetTimer on every timeStart event.
        if (TimerManager.instance != null)
            TimerManager.instance.SetTimer(120);
    }

    void OnTimeBankOut(Socket socket, Packet packet, params object[] args)
    {
        if (TimerManager.instance != null)
            TimerManager.instance.TimeBankOut(args[0].ToString());
    }

    void OnRemainingTime(Socket socket, Packet packet, params object[] args)
    {
        if (TimerManager.instance != null)
            TimerManager.instance.TimerPause(System.Convert.ToInt32(args[0]));
    }

    void OnRemainingBankTime(Socket socket, Packet packet, params object[] args)
    {
        if (TimerManager.instance != null)
        {
            Debug.Log(args[0] + " // " + args[1]);
            TimerManager.instance.TimeBankPause(System.Convert.ToInt32(args[0]), System.Convert.ToInt32(args[1]));
        }
    }

    //============LOS OnPlayer============

    void OnGetAllFriendsStatus(Socket socket, Packet packet, params object[] args)
    {
        // args[0] and args[1] are '/'-joined names and statuses in the same order. The avatar is
        // read from PlayerData.friendList at the same index, so that list must follow the server's
        // order and be at least as long. Statuses other than Online, InMatch and Offline add no
        // panel.
        string[] friendList = args[0].ToString().Split('/');
        string[] friendStatus = args[1].ToString().Split('/');

        for (int i = 0; i < friendList.Length; i++)
        {
            int avatar = System.Convert.ToInt32(PlayerData.instance.friendList[i].selected_avatar);
            if (friendStatus[i] == "Online")
            {
                FriendListManager.instance.AddFriendPanel(friendList[i], true, avatar);
            }
            else if (friendStatus[i] == "InMatch")
            {
                FriendListManager.instance.AddFriendPanel(friendList[i], true, avatar);
                FriendListManager.instance.SetFriendMatchStatus(friendList[i], true);
            }
            else if (friendStatus[i] == "Offline")
            {
                FriendListManager.instance.AddFriendPanel(friendList[i], false, avatar);
            }
        }

        FriendListManager.instance.UpdateChatDropDownFriendList();
        // Sets one of the flags that LoadMainMenu and TimeOut wait on.
        PlayerData.instance.hasLoadedFriendList = true;
    }

    void OnSetOtherPlayerStatus(Socket socket, Packet packet, params object[] args)
    {
        // args[0] is the friend and args[1] the status. InMatch and MatchEnded toggle match
        // status, Online and Offline toggle presence, and any other value is ignored.
        if (args[1].ToString() == "InMatch")
        {
            FriendListManager.instance.SetFriendMatchStatus(args[0].ToString(), true);
        }
        else if (args[1].ToString() == "MatchEnded")
        {
            FriendListManager.instance.SetFriendMatchStatus(args[0].ToString(), false);
        }
        else if (args[1].ToString() == "Offline")
        {
            FriendListManager.instance.SetFriendOnline(args[0].ToString(), false);
        }
        else if (args[1].ToString() == "Online")
        {
            FriendListManager.instance.SetFriendOnline(args[0].ToString(), true);
        }
    }

    void OnSetOtherPlayerAvatar(Socket socket, Packet packet, params object[] args)
    {
        // args[1] is converted to an integer, and PlayerData turns it into a sprite for that
        // friend's panel.
        FriendListManager.instance.SetFriendAvatar(args[0].ToString(), PlayerData.instance.GetAvatarSprite(System.Convert.ToInt32(args[1])));

        

    }

    void OnReceiveChatMessage(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("Receive Chat Message");
        FriendListManager.instance.ReceiveChatMessage(args[0].ToString(), args[1].ToString());
    }

    void OnNewFriendship(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("New Friendship");
        // Adds the friend with avatar "0" and a panel using avatar 0. Only an args[1] equal to the
        // text "true" marks them online and shows the notice.
        PlayerData.instance.friendList.Add(new Friend { username = args[0].ToString(), selected_avatar = "0" });
        if(args[1].ToString() == "true")
        {
            NotificationManager.instance.CreateMessage(args[0] + " is now online");
            FriendListManager.instance.AddFriendPanel(args[0].ToString(), true, 0);
        }
        else
        {
            FriendListManager.instance.AddFriendPanel(args[0].ToString(), false, 0);
        }
    }

    void OnOtherPlayerDeletedYou(Socket socket, Packet packet, params object[] args)
    {
        // Only the panel removal is requested; this method does not touch PlayerData.friendList.
        FriendListManager.instance.DeleteFriendPanel(args[0].ToString());
    }

    void OnOtherPlayerAddeddYou(Socket socket, Packet packet, params object[] args)
    {
        NotificationManager.instance.CreateMessage("New friend request");
        FriendListManager.instance.AddFriendRequestPanel(args[0].ToString());
    }

    /// <summary>
    /// Started by OnPlay. It requests friends, pending packs, cards, stats, decks and achievements,
    /// then waits frame by frame for the friend-list, friend-request and stats flags. After one
    /// more second it sends load friends and loads MainMenu, or TutorialBasic if the basic tutorial
    /// is not done. If a flag never sets, TimeOut ends this through LogOut.
    /// </summary>
    IEnumerator LoadMainMenu()
    {
        FriendListManager.instance.LoadFriends();

        PlayerData.instance.CheckIfPendingPack();

        PlayerData.instance.GetPlayerUnlockedCards();
        PlayerData.instance.GetPlayerStats();
        PlayerData.instance.GetPlayerDecks();

        PlayerData.instance.GetComponent<AchievementManager>().LoadAllAchievementsData();

        while (!PlayerData.instance.hasLoadedFriendList || 
                        !PlayerData.instance.hasLoadedFriendRequests    || !PlayerData.instance.hasLoadedStats)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1);

        Dictionary<string, object> data = new Dictionary<string, object>();

        string[] newData = new string[PlayerData.instance.friendList.Count];

        for (int i = 0; i < newData.Length; i++)
        {
            newData[i] = PlayerData.instance.friendList[i].username;
        }

        data.Add("friends", newData);

        manager.Socket.Emit("load friends", data);

        if (PlayerData.instance.hasCompletedBasicTutorial)
        {
            // Waits for the async load so UpdateNotificationsCount runs against the newly loaded
            // scene.
            AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");

            while (!async.isDone)
            {
                yield return null;
            }
        }
        else
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("TutorialBasic");

            while (!async.isDone)
            {
                yield return null;
            }
        }

        FriendListManager.instance.UpdateNotificationsCount();

    }

    /// <summary>
    /// Fires once, 30 seconds after ConnectToServer. If friend data is still missing while on
    /// Login, it shows a timeout alert, resets both flags and logs out. In any other scene, or once
    /// both flags are set, it does nothing.
    /// </summary>
    IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(30);

        if (!PlayerData.instance.hasLoadedFriendList || !PlayerData.instance.hasLoadedFriendRequests)
        {
            if (SceneManager.GetActiveScene().name == "Login")
            {
                GameObject.Find("Database Manager").GetComponent < DataBaseManager > ().ShowAlert("ERROR", "Timeout Exception");
                Debug.Log("FASFASFAF");
                PlayerData.instance.hasLoadedFriendList = false;
                PlayerData.instance.hasLoadedFriendRequests = false;
                LogOut();
            }
            
        }
        
    }
}
