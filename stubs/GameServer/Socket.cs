// Stand-in for the game's socket server: presence, chat, matchmaking, rooms and match relays over one WebSocket a player.
using System.Globalization;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Channels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class Conn
{
    public string name, status = "Online", queue, faction;
    public JObject info;   // what the opponent is told: name, avatar, mmr, level, cards
    public Room room;
    public readonly Channel<string> outbox = Channel.CreateUnbounded<string>();

    public void Send(string ev, params object[] args) =>
        outbox.Writer.TryWrite(JsonConvert.SerializeObject(new object[] { ev }.Concat(args ?? new object[] { null })));
}

class Room
{
    public string name;
    public List<Conn> players = new();
    public bool ai, ranked, friend, started, ended;
    public CancellationTokenSource timer;
    public DateTime timerStart;

    public void Send(string ev, params object[] args) { foreach (var p in players) p.Send(ev, args); }
    public Conn Other(Conn c) => players.FirstOrDefault(p => p != c);
}

static class Socket
{
    const int TurnSeconds = 120;
    static readonly Dictionary<string, Conn> online = new(StringComparer.OrdinalIgnoreCase);
    static int roomCount;

    public static async Task Run(WebSocket ws)
    {
        var c = new Conn();
        var writer = Task.Run(async () =>
        {
            try
            {
                await foreach (var text in c.outbox.Reader.ReadAllAsync())
                    if (ws.State == WebSocketState.Open)
                        await ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, default);
            }
            catch (WebSocketException) { }
        });
        var buffer = new byte[64 * 1024];
        var message = new MemoryStream();
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                var r = await ws.ReceiveAsync(buffer, default);
                if (r.MessageType == WebSocketMessageType.Close) break;
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                var text = Encoding.UTF8.GetString(message.ToArray());
                message.SetLength(0);
                try { var frame = JArray.Parse(text); lock (Db.Lock) Handle(c, (string)frame[0], frame.Skip(1).ToArray()); }
                catch (Exception e) { Console.WriteLine($"bad socket event {text}: {e.Message}"); }
            }
        }
        catch (WebSocketException) { }
        lock (Db.Lock) Left(c);
        c.outbox.Writer.TryComplete();
        await writer;
        if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
            await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
    }

    static string S(JToken t) => t == null ? "" : t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
    static int I(JToken t) => t == null || t.Type == JTokenType.Null ? 0 : Convert.ToInt32(((JValue)t).Value, CultureInfo.InvariantCulture);
    static Conn Find(string name) => name != null && online.TryGetValue(name, out var c) ? c : null;

    static void Handle(Conn c, string ev, JToken[] args)
    {
        var a0 = args.Length > 0 ? args[0] : null;
        var me = Db.Get(c.name);
        switch (ev)
        {
            case "play":
            case "resync":
                var name = S(a0["name"]);
                if (Find(name) is Conn old && old != c) { c.Send("account is connected"); return; }
                c.name = name;
                online[name] = c;
                if (ev == "play") c.Send("play", "ok", "17");
                Presence(c, "Online");
                break;
            case "load friends":
                break; // the friend list is the server's own (see Presence)
            case "get all friends status":
                var names = S(a0).Split('/');
                c.Send("get all friends status", S(a0), string.Join("/", names.Select(n => Find(n)?.status ?? "Offline")));
                break;
            case "set player status":
                var status = S(a0["status"]);
                c.status = status == "InMatch" ? "InMatch" : "Online";
                foreach (var f in a0["friends"]) Find(S(f))?.Send("set other player status", c.name, status);
                break;
            case "set player avatar":
                if (me != null) me.selected_avatar = I(a0["avatar"]);
                foreach (var f in a0["friends"]) Find(S(f))?.Send("set other player avatar", c.name, I(a0["avatar"]));
                break;
            case "send friend request":
                Find(S(a0["friend"]))?.Send("other player added you", c.name);
                break;
            case "accept friend":
                var requester = Find(S(a0["friend"]));
                requester?.Send("new friendship", c.name, "true");
                c.Send("new friendship", Db.Get(S(a0["friend"]))?.username ?? S(a0["friend"]), requester != null ? "true" : "false");
                break;
            case "delete friend":
                Find(S(a0["friend"]))?.Send("other player deleted you", c.name);
                break;
            case "send chat message":
                Find(S(a0["friend"]))?.Send("receive chat message", c.name, S(a0["message"]));
                break;

            // Matchmaking and rooms
            case "player requestRoom":
            case "player requestRankedRoom":
                Leave(c);
                c.info = new JObject { ["name"] = c.name, ["avatar"] = a0["avatar"], ["mmr"] = a0["mmr"], ["level"] = me?.level ?? 1, ["cards"] = a0["cards"] };
                c.faction = Db.FactionOf(S(a0["cards"]).Split('/')[0]);
                c.queue = ev == "player requestRankedRoom" ? "ranked" : "casual/" + S(a0["roomType"]);
                var waiting = online.Values.FirstOrDefault(p => p != c && p.queue == c.queue);
                if (waiting != null)
                {
                    var room = NewRoom(waiting, c);
                    room.ranked = c.queue == "ranked";
                    waiting.queue = c.queue = null;
                    waiting.Send("other joined room", c.info, room.name);
                    c.Send("joined room", waiting.info, room.name);
                }
                break;
            case "cancel queue":
                c.queue = null;
                c.Send("matchmaking canceled");
                break;
            case "request ai room":
                Leave(c);
                c.queue = null;
                c.room = new Room { name = c.name + "machine", ai = true, players = { c } };
                c.Send("joined ai room");
                break;
            case "send cards":
                c.room?.Other(c)?.Send("received cards", a0);
                break;
            case "send hasLoaded":
                c.room?.Other(c)?.Send("Opponent has loaded");
                break;
            case "send ready":
                c.room?.Other(c)?.Send("Opponent is ready", a0);
                break;
            case "selected starting player":
                c.room?.Send("Already selected starting player", a0);
                break;
            case "send action":
                c.room?.Send("Opponent sent action", a0);
                break;
            case "received action":
                break; // acknowledgement only
            case "surrender":
                c.room?.Send("Surrender", c.name);
                break;
            case "end game":
                EndGame(c, S(a0));
                break;
            case "start timer":
                if (c.room != null) StartTimer(c.room);
                break;
            case "pause timer":
                if (c.room?.timer != null)
                {
                    c.room.timer.Cancel();
                    c.room.timer = null;
                    c.room.Send("remainingTime", Math.Max(0, TurnSeconds - (int)(DateTime.UtcNow - c.room.timerStart).TotalSeconds));
                }
                break;

            // Friend challenges
            case "send friend challenge request":
                var target = Find(S(a0));
                if (target == null || target.status != "Online" || target.queue != null || (target.room != null && !target.room.ended))
                    c.Send("friend cant receive challenges");
                else
                    target.Send("friend challenge request", c.name);
                break;
            case "accept friend challenge":
                var inviter = Find(S(a0));
                if (inviter == null) { c.Send("cancel friend challenge", S(a0)); break; }
                Leave(inviter); Leave(c);
                NewRoom(inviter, c).friend = true;
                inviter.Send("friend challenge accepted", c.name);
                c.Send("friend challenge accepted", inviter.name);
                break;
            case "decline friend challenge":
                Find(S(a0))?.Send("decline friend challenge", c.name);
                break;
            case "cancel friend challenge":
                Find(S(a0))?.Send("cancel friend challenge", c.name);
                break;
            case "send information to friend":
                c.info = new JObject { ["name"] = c.name, ["avatar"] = a0["avatar"], ["mmr"] = a0["mmr"], ["level"] = me?.level ?? 1, ["cards"] = a0["cards"] };
                c.faction = S(a0["faction"]);
                c.room?.Other(c)?.Send("set friend ready", c.info);
                break;
            case "start friend match":
                if (c.room != null && c.room.friend && !c.room.started)
                {
                    c.room.started = true;
                    c.room.Send("start friend match");
                }
                break;

            // Purchases with in-game currency and pack contents
            case "buy item":
                var code = S(a0["code"]);
                if (me != null && code == "pack" && me.common_currency >= 100)
                {
                    me.common_currency -= 100;
                    me.packages++;
                    c.Send("buy accepted");
                }
                else if (me != null && Db.Factions.Contains(code) && !me.unlocked_decks.Split(',').Contains(code) && me.common_currency >= 500)
                {
                    me.common_currency -= 500;
                    Db.UnlockStarter(me, code);
                    Db.AddUnlockedDeck(me, code);
                    c.Send("buy accepted");
                }
                break;
            // A starter deck the store was paid for in real money (ShopStartingDeck.BuyDollarItem after IAPManager)
            case "buy starting deck":
                var faction = S(a0);
                if (me != null && Db.Factions.Contains(faction) && !me.unlocked_decks.Split(',').Contains(faction))
                {
                    Db.UnlockStarter(me, faction);
                    Db.AddUnlockedDeck(me, faction);
                    c.Send("starting deck bought", faction);
                }
                break;
            case "duplicated card":
                if (me != null && me.pendingPacks.Count > 0) me.premium_currency += I(a0);
                break;
            case "unlock cards":
                if (me != null && me.pendingPacks.Count > 0)
                {
                    var pack = me.pendingPacks[0].Split(',');
                    me.cards.UnionWith(S(a0).Split(',').Where(pack.Contains));
                    me.pendingPacks.RemoveAt(0);
                }
                break;
            default:
                Console.WriteLine("unhandled socket event: " + ev);
                break;
        }
    }

    static Room NewRoom(Conn host, Conn joiner)
    {
        var room = new Room { name = "room" + ++roomCount, players = { host, joiner } };
        host.room = joiner.room = room;
        return room;
    }

    static void StartTimer(Room room)
    {
        room.timer?.Cancel();
        var cts = room.timer = new CancellationTokenSource();
        room.timerStart = DateTime.UtcNow;
        room.Send("timeStart");
        Task.Delay(TurnSeconds * 1000, cts.Token).ContinueWith(t =>
        {
            lock (Db.Lock)
                if (!t.IsCanceled && room.timer == cts) { room.timer = null; room.Send("timeOut"); }
        });
    }

    // The host's result ("normalWin", "timeDefeat", "tie", ...) gives each player of the room their own result and gains.
    static void EndGame(Conn c, string hostResult)
    {
        var room = c.room;
        if (room == null || room.ended) return;
        string mine = hostResult.Contains("Win") ? "win" : hostResult.Contains("Defeat") ? "lose" : "tie";
        string theirs = mine == "win" ? "lose" : mine == "lose" ? "win" : "tie";
        room.ended = true;
        room.timer?.Cancel();
        room.timer = null;
        foreach (var p in room.players)
        {
            var a = Db.Get(p.name);
            var result = p == c ? mine : theirs;
            if (p != c) { p.status = "Online"; Presence(p, "MatchEnded"); } // the host's client says it for itself
            p.Send("End Game", a != null ? Db.ApplyResult(a, result, room.ranked, room.ai ? null : p.faction)
                : new JObject { ["result"] = result, ["common_currency"] = 0, ["experience"] = 0, ["mmr"] = 0 });
        }
    }

    // Leaves the current room; an opponent of an unfinished match is told.
    static void Leave(Conn c)
    {
        var room = c.room;
        if (room == null) return;
        c.room = null;
        room.players.Remove(c);
        if (!room.ended && !room.ai) room.Send("other player disconnected");
        room.ended = true;
        room.timer?.Cancel();
        room.timer = null;
    }

    static void Left(Conn c)
    {
        c.queue = null;
        Leave(c);
        if (c.name != null && Find(c.name) == c)
        {
            online.Remove(c.name);
            Presence(c, "Offline");
        }
    }

    // Tells the player's online friends (the server's friend list) that the player is Online or Offline.
    static void Presence(Conn c, string status)
    {
        var a = Db.Get(c.name);
        if (a != null) foreach (var f in a.friends) Find(f)?.Send("set other player status", c.name, status);
    }
}
