// Stand-in for the game's servers: the state they keep (accounts, cards, decks, friends, packs), in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

record Card(string id, string faction, string rarity, string cardName);

record AchievementDef(string ID, string family, int targetCounter, int experience, int credits);

record FamilyDef(string name, int experience, int credits);

class Deck { public int ID; public string deckName; public int factions; public List<string> factionCardsID; }

class Invitation { public int id; public string a, b, date; }

class Account
{
    public int id;
    public string username, mail, password = "", name, start_date;
    public int mmr = 1000, level = 1, experience, common_currency = 500, premium_currency, packages = 1, selected_avatar;
    public int basic_tutorial_completed, advanced_tutorial_completed;
    public string first_deck = "", unlocked_decks = "";
    [JsonIgnore] public string secret;
    [JsonIgnore] public HashSet<string> cards = new();
    [JsonIgnore] public List<Deck> decks = new();
    [JsonIgnore] public HashSet<string> friends = new(StringComparer.OrdinalIgnoreCase);
    [JsonIgnore] public List<string> pendingPacks = new();
    [JsonIgnore] public Dictionary<string, int> achievements = new();
    [JsonIgnore] public Dictionary<string, int> stats = new();
}

static class Db
{
    public static readonly object Lock = new();
    public static readonly string[] Factions = { "alphaguard", "razorcorp", "shadowcell", "dawnlight" };
    public static List<Card> Catalogue = new();
    public static List<AchievementDef> Achievements = new();
    public static List<FamilyDef> Families = new();
    public static Dictionary<string, Account> Accounts = new(StringComparer.OrdinalIgnoreCase);
    public static List<Invitation> Invitations = new();
    static int nextId, nextDeckId;
    static readonly Random random = new();

    public static void LoadCatalogue(string path)
    {
        if (File.Exists(path))
            Catalogue = JObject.Parse(File.ReadAllText(path))["factionCards"].ToObject<List<Card>>();
        Console.WriteLine("cards in catalogue: " + Catalogue.Count);
    }

    // The achievements' targets and rewards (Player/achievements.json, the AchievementManager's definitions).
    public static void LoadAchievements(string path)
    {
        if (!File.Exists(path)) return;
        var file = JObject.Parse(File.ReadAllText(path));
        Achievements = file["achievements"].ToObject<List<AchievementDef>>();
        Families = file["families"].ToObject<List<FamilyDef>>();
    }

    // Keeps an achievement's counter; the first time it reaches its target its reward goes to the account, and its
    // family's reward too once every achievement of the family has reached its target.
    public static void Progress(Account a, string id, int counter)
    {
        a.achievements.TryGetValue(id, out var before);
        a.achievements[id] = counter;
        var def = Achievements.Find(d => d.ID == id);
        if (def == null || before >= def.targetCounter || counter < def.targetCounter) return;
        Reward(a, def.experience, def.credits);
        var family = Families.Find(f => f.name == def.family);
        if (family != null && Achievements.Where(d => d.family == def.family).All(d => a.achievements.TryGetValue(d.ID, out var c) && c >= d.targetCounter))
            Reward(a, family.experience, family.credits);
    }

    static void Reward(Account a, int experience, int credits)
    {
        a.experience += experience;
        a.common_currency += credits;
        LevelUp(a);
    }

    // The level the experience reaches (the game's LevelingSystem curve up to level 20).
    static void LevelUp(Account a)
    {
        while (a.level < 20 && a.experience >= (a.level + 1) * (100 + 100 * (a.level + 1)) / 2) a.level++;
    }

    public static Account Get(string name) => name != null && Accounts.TryGetValue(name, out var a) ? a : null;

    public static Card CardOf(string id) => Catalogue.Find(c => c.id == id);

    // DNA a card costs to create (DeckCollection); extracting gives a tenth back.
    public static int Price(string rarity) => rarity switch { "action" => 50, "neutral" => 100, "epic" => 200, _ => 400 };

    // 20 cards of the faction, the same every time: 2 legendaries, 5 epics, 5 neutrals, 8 actions, the rest filled by id.
    public static List<Card> StarterDeck(string faction)
    {
        var own = Catalogue.Where(c => c.faction == faction).OrderBy(c => c.id, StringComparer.Ordinal).ToList();
        var deck = new List<Card>();
        foreach (var (rarity, n) in new[] { ("legendary", 2), ("epic", 5), ("neutral", 5), ("action", 8) })
            deck.AddRange(own.Where(c => c.rarity == rarity).Take(n));
        deck.AddRange(own.Except(deck).Take(20 - deck.Count));
        return deck;
    }

    public static Account Create(string name, string username, string mail, string password)
    {
        var a = new Account { id = ++nextId, name = name, username = username, mail = mail, secret = password,
            start_date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") };
        foreach (var f in Factions) foreach (var r in new[] { "win", "lose", "tie" }) foreach (var k in new[] { "ranked", "casual" })
            a.stats[r + "_" + k + "_" + f] = 0;
        a.first_deck = string.Join(",", UnlockStarter(a, "alphaguard"));
        Accounts[username] = a;
        return a;
    }

    // Owns the faction's starter cards and gives the account a deck of them; returns the ids.
    public static List<string> UnlockStarter(Account a, string faction)
    {
        var ids = StarterDeck(faction).Select(c => c.id).ToList();
        a.cards.UnionWith(ids);
        var name = char.ToUpper(faction[0]) + faction[1..] + " Starter";
        if (!a.decks.Any(d => d.deckName == name)) SaveDeck(a, 0, name, Array.IndexOf(Factions, faction), ids);
        return ids;
    }

    public static void AddUnlockedDeck(Account a, string faction)
    {
        var list = a.unlocked_decks.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (!list.Contains(faction)) list.Add(faction);
        a.unlocked_decks = string.Join(",", list);
    }

    public static Deck SaveDeck(Account a, int id, string name, int faction, List<string> cards)
    {
        var d = a.decks.Find(x => x.ID == id);
        if (d == null) a.decks.Add(d = new Deck { ID = ++nextDeckId });
        d.deckName = name; d.factions = faction; d.factionCardsID = cards;
        return d;
    }

    public static List<string> OpenPack(Account a)
    {
        var cards = Enumerable.Range(0, 5).Select(_ => Catalogue[random.Next(Catalogue.Count)].id).ToList();
        a.packages--;
        a.pendingPacks.Add(string.Join(",", cards));
        return cards;
    }

    public static string FactionOf(string cardId) =>
        int.TryParse(cardId?.Split('-')[0], out var n) && n >= 1 && n <= 4 ? Factions[n - 1] : null;

    // Gains of a match result ("win", "lose", "tie") put on the account; returns the End Game payload.
    public static JObject ApplyResult(Account a, string result, bool ranked, string faction)
    {
        int currency = result == "win" ? 50 : result == "tie" ? 25 : 10;
        int xp = result == "win" ? 100 : result == "tie" ? 50 : 25;
        int mmr = !ranked ? 0 : result == "win" ? 25 : result == "lose" ? -Math.Min(15, a.mmr) : 0;
        a.common_currency += currency;
        a.experience += xp;
        a.mmr += mmr;
        LevelUp(a);
        if (faction != null) a.stats[result + (ranked ? "_ranked_" : "_casual_") + faction]++;
        return new JObject { ["result"] = result, ["common_currency"] = currency, ["experience"] = xp, ["mmr"] = mmr };
    }

    public static JObject Profile(Account a)
    {
        var p = new JObject { ["username"] = a.username, ["level"] = a.level, ["mmr"] = a.mmr, ["selected_avatar"] = a.selected_avatar,
            ["experience"] = a.experience, ["common_currency"] = a.common_currency, ["premium_currency"] = a.premium_currency,
            ["packages"] = a.packages, ["unlocked_decks"] = a.unlocked_decks };
        foreach (var s in a.stats) p[s.Key] = s.Value;
        p["win_ranked_razorcrop"] = a.stats["win_ranked_razorcorp"]; // the name Stats.cs spells
        return p;
    }
}
