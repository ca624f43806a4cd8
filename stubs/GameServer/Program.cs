// Stand-in for the game's servers: the HTTP backend under /api/ and the socket events at /socket.io/, state in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

Db.LoadCatalogue(Path.Combine(AppContext.BaseDirectory, "cards.json"));
Db.LoadAchievements(Path.Combine(AppContext.BaseDirectory, "achievements.json"));

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
app.UseWebSockets();
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path.StartsWithSegments("/socket.io") && ctx.WebSockets.IsWebSocketRequest)
        await Socket.Run(await ctx.WebSockets.AcceptWebSocketAsync());
    else
        await next();
});

var api = app.MapGroup("/api");
IResult Json(object o) => Results.Text(JsonConvert.SerializeObject(o), "application/json");
IResult One(object o) => Json(new[] { o });
IResult NotFound() => Results.Text("error: no such user or card", statusCode: 404);
IResult Refuse(string why) => Results.Text("error: " + why, statusCode: 400);

// Accounts
api.MapPost("/login", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    lock (Db.Lock)
    {
        var a = Db.Get(f["username"]) ?? Db.Accounts.Values.FirstOrDefault(x => x.mail != "" && string.Equals(x.mail, f["username"], StringComparison.OrdinalIgnoreCase));
        return a == null || a.secret != f["password"] ? Results.Text("wrong email or password") : One(a);
    }
});
api.MapPost("/register", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    string username = f["username"], mail = f["mail"], password = f["password"];
    lock (Db.Lock)
    {
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            return Results.Text("error:register:Username and password are required.");
        if (Db.Get(username) != null)
            return Results.Text($"SQLSTATE[23000]: Integrity constraint violation: 1062 Duplicate entry '{username}' for key 'username'");
        if (!string.IsNullOrEmpty(mail) && Db.Accounts.Values.Any(x => string.Equals(x.mail, mail, StringComparison.OrdinalIgnoreCase)))
            return Results.Text($"SQLSTATE[23000]: Integrity constraint violation: 1062 Duplicate entry '{mail}' for key 'email'");
        Db.Create(f["name"], username, mail ?? "", password);
        return Results.Text("Account created.");
    }
});
api.MapGet("/forgotpasswordweb/{user}", (string user) =>
{
    lock (Db.Lock)
        return Results.Text(Db.Get(user) == null ? "The user entered does not exist." : "An e-mail to reset the password has been sent.");
});
api.MapGet("/users/{name}", (string name) => { lock (Db.Lock) { var a = Db.Get(name); return a == null ? NotFound() : One(a); } });
api.MapGet("/profile/{name}", (string name) => { lock (Db.Lock) { var a = Db.Get(name); return a == null ? NotFound() : One(Db.Profile(a)); } });
api.MapPost("/users/{me}/{field}/1", (string me, string field) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        if (a == null) return NotFound();
        if (field == "basic_tutorial_completed" && a.basic_tutorial_completed == 0) { a.basic_tutorial_completed = 1; a.common_currency += 250; }
        else if (field == "advanced_tutorial_completed" && a.advanced_tutorial_completed == 0) { a.advanced_tutorial_completed = 1; a.common_currency += 250; }
        else if (field != "basic_tutorial_completed" && field != "advanced_tutorial_completed") return Refuse("unknown field");
        return Results.Text("ok");
    }
});

// Cards and decks
api.MapGet("/unlocked_cards/{me}/{faction}", (string me, string faction) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        if (a == null) return NotFound();
        var owned = Db.Catalogue.Where(c => c.faction == faction && a.cards.Contains(c.id)).ToList();
        if (owned.Count == 0) return Results.Text("[]");
        string Of(string rarity) => string.Join(",", owned.Where(c => c.rarity == rarity).Select(c => c.id));
        return One(new { legendaries = Of("legendary"), epics = Of("epic"), actions = Of("action"), neutrals = Of("neutral") });
    }
});
api.MapGet("/card/{id}", (string id) =>
{
    lock (Db.Lock)
    {
        var c = Db.CardOf(id);
        return c == null ? NotFound() : One(new { story = $"{c.cardName}: {c.rarity} card of {c.faction}." });
    }
});
api.MapGet("/get_starter_deck/{faction}", (string faction) =>
{
    lock (Db.Lock)
    {
        var deck = Db.StarterDeck(faction);
        if (deck.Count == 0) return NotFound();
        string Of(string rarity) => string.Join(",", deck.Where(c => c.rarity == rarity).Select(c => c.id));
        return One(new { legendaries = Of("legendary"), epics = Of("epic"), neutrals = Of("neutral"), actions = Of("action") });
    }
});
api.MapPost("/create/{me}/{id}", (string me, string id) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me); var c = Db.CardOf(id);
        if (a == null || c == null) return NotFound();
        if (a.cards.Contains(id)) return Refuse("card already owned");
        if (a.premium_currency < Db.Price(c.rarity)) return Refuse("not enough DNA");
        a.premium_currency -= Db.Price(c.rarity);
        a.cards.Add(id);
        return Results.Text("ok");
    }
});
api.MapPost("/extract/{me}/{id}", (string me, string id) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me); var c = Db.CardOf(id);
        if (a == null || c == null) return NotFound();
        if (!a.cards.Contains(id) || a.first_deck.Split(',').Contains(id)) return Refuse("card can't be extracted");
        a.premium_currency += Db.Price(c.rarity) / 10;
        a.cards.Remove(id);
        foreach (var d in a.decks) d.factionCardsID.Remove(id);
        return Results.Text("ok");
    }
});
api.MapGet("/decks/{me}", (string me) => { lock (Db.Lock) { var a = Db.Get(me); return a == null ? NotFound() : Json(a.decks); } });
api.MapPost("/save_deck/{me}", async (HttpRequest r, string me) =>
{
    var f = await r.ReadFormAsync();
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        if (a == null) return NotFound();
        int.TryParse(f["ID"], out var id); int.TryParse(f["factions"], out var faction);
        var cards = ((string)f["cards"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        return One(Db.SaveDeck(a, id, f["deckName"], faction, cards));
    }
});
api.MapPost("/unlock_starter_deck/{me}/{faction}", (string me, string faction) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        if (a == null) return NotFound();
        if (!Db.Factions.Contains(faction)) return Refuse("unknown faction");
        a.first_deck = string.Join(",", Db.UnlockStarter(a, faction));
        Db.AddUnlockedDeck(a, faction);
        return Results.Text("ok");
    }
});

// Packs and achievements
api.MapPost("/store/open_carbon_pack/{me}", (string me) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        if (a == null) return NotFound();
        if (a.packages < 1 || Db.Catalogue.Count == 0) return Refuse("no pack to open");
        return Json(new { response = new { code = "ok", cards = string.Join(",", Db.OpenPack(a)) } });
    }
});
api.MapGet("/pending_packs/{me}", (string me) =>
{
    lock (Db.Lock) { var a = Db.Get(me); return a == null ? NotFound() : Json(a.pendingPacks.Select(p => new { random_cards = p })); }
});
api.MapPost("/achievement_progress/{me}/{id}/{counter:int}", (string me, string id, int counter) =>
{
    lock (Db.Lock) { var a = Db.Get(me); if (a == null) return NotFound(); Db.Progress(a, id, counter); return Results.Text("ok"); }
});
api.MapGet("/achievements_progress/{me}", (string me) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        return a == null ? NotFound() : Json(a.achievements.Select(x => new { username = a.username, achievement_code = x.Key, progress_counter = x.Value.ToString(), name = x.Key }));
    }
});

// Friends
api.MapPost("/addfriend", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    lock (Db.Lock)
    {
        var target = Db.Get(f["username_a"]); var me = Db.Get(f["username_b"]);
        if (target == null || me == null || target == me) return NotFound();
        if (me.friends.Contains(target.username)) return Refuse("already friends");
        if (!Db.Invitations.Any(i => i.a == target.username && i.b == me.username))
            Db.Invitations.Add(new Invitation { id = Db.Invitations.Count + 1, a = target.username, b = me.username, date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") });
        return Results.Text("ok");
    }
});
api.MapPost("/respond_invitation", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    lock (Db.Lock)
    {
        var me = Db.Get(f["username_a"]); var requester = Db.Get(f["username_b"]);
        if (me == null || requester == null || Db.Invitations.RemoveAll(i => i.a == me.username && i.b == requester.username) == 0) return NotFound();
        if (f["accepted"] == "true") { me.friends.Add(requester.username); requester.friends.Add(me.username); }
        return Results.Text("ok");
    }
});
api.MapPost("/delete_friendship", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    lock (Db.Lock)
    {
        var friend = Db.Get(f["username_a"]); var me = Db.Get(f["username_b"]);
        if (friend == null || me == null) return NotFound();
        friend.friends.Remove(me.username); me.friends.Remove(friend.username);
        return Results.Text("ok");
    }
});
api.MapGet("/get_all_friends/{me}", (string me) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        return a == null ? NotFound() : Json(a.friends.OrderBy(x => x).Select(x => new { username = x, selected_avatar = Db.Get(x).selected_avatar.ToString() }));
    }
});
api.MapGet("/get_pending_invitations/{me}", (string me) =>
{
    lock (Db.Lock)
    {
        var a = Db.Get(me);
        return a == null ? NotFound() : Json(Db.Invitations.Where(i => i.a == a.username).Select(i => new
            { id = i.id.ToString(), username_a = i.a, username_b = i.b, start_date = i.date, status = "pending", last_update = i.date }));
    }
});

app.Run();
