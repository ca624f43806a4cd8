// The main menu's packs (OpenPackManager and its PackCard prefab), shop (StoreController, the starter decks,
// IAPManager), achievements (the AchievementManager's definitions on "PlayerData", its panel prefabs, the open button),
// sound (MoWSoundManager, MusicManager, MuteMusicOption, MuteSfxOption) and links (OpenURL, joinBetaButtom), as the
// MainMenu scene and the Login scene's PlayerData object would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class MenuShop
{
    static readonly string[] factions = { "alphaguard", "razorcorp", "shadowcell", "dawnlight" };

    public static void RegisterPrefabs()
    {
        Host.RegisterPrefab("AlertStartingDeckBuy", () => TutorialScenes.FactionConfirmAlert("AlertStartingDeckBuy"));
        // The achievements window: an alert (OK closes it) whose window holds the panels' pivot.
        Host.RegisterPrefab("AlertAchievements", () =>
        {
            GameObject alert = Prefabs.Alert("AlertAchievements", false);
            alert.GetComponent<MowDefaultAlert>().title.text = "ACHIEVEMENTS";
            alert.AddComponent<AchievementWindow>().pivot = Ui.Rect("AchievementList", alert.transform.GetChild(1)).transform;
            return alert;
        });
    }

    // The achievement definitions (Player/achievements.json, the server reads the same file for the rewards) and the
    // prefab of one achievement's panel.
    public static void Achievements(AchievementManager manager)
    {
        JObject file = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "achievements.json")));
        manager.achievements = file["achievements"].ToObject<Achievement[]>();
        manager.achievementsFamily = file["families"].ToObject<AchievementFamily[]>();
        manager.panelPrefab = Host.Asset(() =>
        {
            GameObject go = Ui.Rect("AchievementEntry");
            AchievementPanel panel = go.AddComponent<AchievementPanel>();
            panel.icon = Ui.Rect("Icon", go.transform).AddComponent<Image>();
            panel.achievementName = Ui.Text("Name", go.transform);
            panel.description = Ui.Text("Description", go.transform);
            panel.achievementCounter = Ui.Text("FamilyProgress", go.transform);
            panel.experienceBar = Ui.Rect("Bar", go.transform);
            panel.fill = Ui.Rect("Fill", panel.experienceBar.transform).GetComponent<RectTransform>();
            panel.fill.sizeDelta = new Vector2(200, 20);
            panel.barTxt = Ui.Text("BarText", panel.experienceBar.transform);
            return go;
        });
    }

    public static void MainMenu(Transform canvas)
    {
        GameObject sound = Sound();
        Packs(canvas);
        Shop(canvas);
        Button achievements = Ui.Button("AchievementsButton", canvas, "Achievements", null);
        achievements.onClick.AddListener(achievements.gameObject.AddComponent<AchievementsOpenBtn>().OpenPanel);
        Options(canvas, sound.transform);
    }

    // MoWSoundManager: its own AudioSource (the effects), child 0 the ambient, child 1 the music; MusicManager beside it.
    // Tags "Music" and "SFX" are what SettingsManager mutes.
    static GameObject Sound()
    {
        GameObject go = Ui.Obj("SoundManager");
        go.tag = "SFX";
        go.AddComponent<AudioSource>();
        MoWSoundManager sm = go.AddComponent<MoWSoundManager>();
        Source("AmbientSource", go.transform, "Music");
        Source("MusicSource", go.transform, "Music");
        sm.HighAmbientSource = Source("HighAmbientSource", go.transform, "Music");
        sm.EndGameSource = Source("EndGameSource", go.transform, "SFX");
        sm.overlaySource = Source("OverlaySource", go.transform, "SFX");
        go.AddComponent<MusicManager>();
        return go;
    }

    static AudioSource Source(string name, Transform parent, string tag)
    {
        GameObject go = Ui.Obj(name, parent);
        go.tag = tag;
        return go.AddComponent<AudioSource>();
    }

    // OpenPackManager's window, active (PlayerData.CheckIfPendingPack finds it to restore a pack) with its parts hidden:
    // the three videos (selector, idle, card flip), the buttons, and the pivot the PackCards are made under.
    static void Packs(Transform canvas)
    {
        GameObject root = Ui.Rect("PackWindow", canvas);
        OpenPackManager pm = root.AddComponent<OpenPackManager>();
        Ui.Button("OpenPacksButton", canvas, "Open Packs", pm.OpenPackWindow);

        pm.selector = Ui.Rect("PackSelector", root.transform);
        pm.steps = new[] { Video("SelectorVideo", root.transform), Video("IdleVideo", root.transform), Video("FlipVideo", root.transform) };
        pm.steps[0].gameObject.AddComponent<RawImage>();
        pm.ui = Ui.Rect("PackUI", root.transform, false);
        Ui.Text("PackTitle", pm.ui.transform, "OPEN A PACK: PICK 3 OF 5 CARDS");
        pm.borders = new[] { Ui.Rect("PackBorder", root.transform, false).AddComponent<Image>() };
        pm.scrollBarTexts = new Text[0];

        pm.openButton = Ui.Button("OpenPackButton", root.transform, "Open Pack", pm.OpenPack).gameObject;
        pm.confirmButton = Ui.Button("ConfirmPackButton", root.transform, "Confirm", pm.RotateAllCards).gameObject;
        pm.continueButton = Ui.Button("ContinuePackButton", root.transform, "Continue", pm.Continue).gameObject;
        pm.openAnotherPackButton = Ui.Button("OpenAnotherPackButton", root.transform, "Open Another Pack", pm.Continue).gameObject;
        pm.backButton = Ui.Button("PackBackButton", root.transform, "Back", pm.ClosePackWindow).gameObject;
        foreach (GameObject b in new[] { pm.openButton, pm.confirmButton, pm.continueButton, pm.openAnotherPackButton, pm.backButton })
            b.SetActive(false);

        pm.cardsPivot = Ui.Rect("PackCards", root.transform).transform;
        Ui.Movement(pm.cardsPivot.gameObject, new Vector3(0, -600, 0), Vector3.zero, new Vector3(0, 600, 0));
        pm.cardObj = Host.Asset(PackCardPrefab);
    }

    // A pack's card: its art (Image), a button that picks it, the highlight and the duplicate's DNA text (hidden).
    static GameObject PackCardPrefab()
    {
        Button b = Ui.Button("PackCard", null, null, null);
        PackCard card = b.gameObject.AddComponent<PackCard>();
        b.onClick.AddListener(card.SelectCard);
        card.highlight = Ui.Text("Picked", b.transform, "PICKED").gameObject;
        card.highlight.SetActive(false);
        card.duplicatedAnim = Ui.Rect("Duplicated", b.transform, false);
        card.dnaText = Ui.Text("DNAText", card.duplicatedAnim.transform);
        return b.gameObject;
    }

    static VideoPlayer Video(string name, Transform parent)
    {
        return Ui.Rect(name, parent, false).AddComponent<VideoPlayer>();
    }

    // The shop: StoreController on "Shop" (always active, NetworkManager finds it), the window it opens, a pack for
    // in-game currency, and each faction's starter deck (ShopStartingDeck): bought for real money (confirmation of the
    // included cards, then IAPManager and the store) or for in-game currency (NetworkManager.BuyItem, the server takes 500).
    static void Shop(Transform canvas)
    {
        GameObject root = Ui.Rect("Shop", canvas);
        StoreController store = root.AddComponent<StoreController>();
        root.AddComponent<IAPManager>();
        List<string>[] lists = { store.alphaguardCardsId = new List<string>(), store.razorcorpCardsId = new List<string>(),
            store.shadowcellCardsId = new List<string>(), store.dawnlightCardsId = new List<string>() };
        FactionCard[][] cards = { PlayerData.instance.alphaguardCards, PlayerData.instance.razorcorpCards,
            PlayerData.instance.shadowcellCards, PlayerData.instance.dawnlightCards };
        for (int i = 0; i < 4; i++) lists[i].AddRange(StarterDeck(cards[i]));

        GameObject window = Ui.Rect("ShopWindow", root.transform, false);
        Ui.Button("OpenShopButton", canvas, "Shop", () => window.SetActive(true));
        Ui.Button("CloseShopButton", window.transform, "Close", () => window.SetActive(false));
        Ui.Button("BuyPackButton", window.transform, "Buy a Pack (100 Energy)", () => NetworkManager.instance.BuyItem("pack", "common_currency"));
        foreach (string faction in factions)
        {
            string title = char.ToUpper(faction[0]) + faction.Substring(1);
            GameObject item = Ui.Rect(title + "StarterDeck", window.transform);
            Ui.Text("Title", item.transform, title.ToUpper() + " STARTER DECK");
            ShopStartingDeck deck = item.AddComponent<ShopStartingDeck>();
            deck.deckToBuy = faction;
            deck.store = store;
            Ui.Button("Buy" + title + "DeckButton", item.transform, "Buy ($4.99)", deck.BuyItem);
            Ui.Button("Buy" + title + "DeckEnergyButton", item.transform, "Buy (500 Energy)", () => NetworkManager.instance.BuyItem(faction, "common_currency"));
        }
    }

    // The cards a faction's starter deck holds, as the server deals them: by id, 2 legendaries, 5 epics, 5 neutrals,
    // 8 actions, the rest filled by id up to 20.
    static List<string> StarterDeck(FactionCard[] cards)
    {
        var own = cards.OrderBy(c => c.cardID, StringComparer.Ordinal).ToList();
        var deck = new List<FactionCard>();
        foreach (var (rarity, n) in new[] { (Rarities.legendary, 2), (Rarities.epic, 5), (Rarities.neutral, 5), (Rarities.action, 8) })
            deck.AddRange(own.Where(c => c.rarity == rarity).Take(n));
        deck.AddRange(own.Except(deck).Take(20 - deck.Count));
        return deck.Select(c => c.cardID).ToList();
    }

    // The options: the in-menu mute buttons (MoWButtons inside the options window), the web site link and the beta
    // sign-up (joinBetaButtom: the e-mail field, the greyed cover while the address is not valid, the thank-you).
    static void Options(Transform canvas, Transform sound)
    {
        GameObject window = Ui.Rect("Options", canvas);

        MuteMusicOption music = Ui.Rect("MuteMusicOption", window.transform).AddComponent<MuteMusicOption>();
        music.insideWindow = true;
        music.textMusic = Ui.Text("Label", music.transform);
        music.audio1 = sound.GetChild(0).GetComponent<AudioSource>();
        music.audio2 = sound.GetChild(1).GetComponent<AudioSource>();
        MuteSfxOption sfx = Ui.Rect("MuteSfxOption", window.transform).AddComponent<MuteSfxOption>();
        sfx.insideWindow = true;
        sfx.textMusic = Ui.Text("Label", sfx.transform);

        Button site = Ui.Button("OpenWebsiteButton", window.transform, "Web Site", null);
        OpenURL url = site.gameObject.AddComponent<OpenURL>();
        url.UrlToOpen = "https://www.masterofwills.com";
        site.onClick.AddListener(url.OpenUrl);

        GameObject beta = Ui.Rect("BetaPanel", window.transform);
        InputField field = Ui.Input("BetaEmailField", beta.transform);
        Text email = Ui.Text("BetaEmailText", field.transform);
        InputFieldText shown = field.gameObject.AddComponent<InputFieldText>();
        shown.field = field;
        shown.text = email;
        GameObject correct = Ui.Text("BetaThanks", window.transform, "Thank you! You joined the beta.").gameObject;
        correct.SetActive(false);
        GameObject join = Ui.Rect("JoinBetaButton", beta.transform);
        join.AddComponent<Image>();
        Ui.Text("Label", join.transform, "Join the Beta");
        GameObject cover = Ui.Rect("JoinBetaDisabled", join.transform);
        joinBetaButtom button = join.AddComponent<joinBetaButtom>();
        button.insideWindow = true;
        button.email = email;
        button.disableButton = cover;
        button.thisPanel = beta;
        button.correct = correct;
    }
}

// What Unity's InputField does with its text component: shows the typed text in that Text (joinBetaButtom reads it).
class InputFieldText : MonoBehaviour
{
    public InputField field;
    public Text text;
    void Update() { text.text = field.text; }
}
