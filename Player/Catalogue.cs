// The card catalogue (Player/cards.json) as the PlayerData object's inspector held it: a prefab per faction card (the
// card's class as its component, with its *_Condition component if it has one, and the children Card.Awake and
// FactionCard.Start read), the empty-card prefab and the community cards' values. Built once, as assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Catalogue
{
#pragma warning disable CS0649 // set by the JSON reader
    class Entry
    {
        public string id, @class, cardName, faction, rarity, place, condition, trigger;
        public bool requiresDraw;
        public JObject values; // the card's own inspector fields, by name
    }
#pragma warning restore CS0649

    static FactionCard[][] factionCards;
    static GameObject emptyCard;
    static CommunityCardValues[] communityCards;

    public static void Fill(PlayerData pd)
    {
        if (factionCards == null) Host.Asset(Load);
        pd.alphaguardCards = factionCards[(int)Factions.alphaguard];
        pd.razorcorpCards = factionCards[(int)Factions.razorcorp];
        pd.shadowcellCards = factionCards[(int)Factions.shadowcell];
        pd.dawnlightCards = factionCards[(int)Factions.dawnlight];
        pd.emptyCardPF = emptyCard;
        pd.communityCards = communityCards;
    }

    static bool Load()
    {
        JObject file = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cards.json")));

        var lists = new List<FactionCard>[4];
        for (int i = 0; i < 4; i++) lists[i] = new List<FactionCard>();
        foreach (Entry e in file["factionCards"].ToObject<List<Entry>>())
        {
            Type type = typeof(FactionCard).Assembly.GetType(e.@class);
            if (type == null) { Debug.LogError("cards.json: no card class " + e.@class); continue; }
            GameObject go = CardObject(e.@class);
            FactionCard card = (FactionCard)go.AddComponent(type);
            if (e.condition != null) go.AddComponent(typeof(FactionCard).Assembly.GetType(e.condition));
            card.cardID = e.id;
            card.cardName = e.cardName;
            card.faction = Enum.Parse<Factions>(e.faction);
            card.rarity = Enum.Parse<Rarities>(e.rarity);
            card.place = Enum.Parse<Place>(e.place);
            if (card is LastingEffectCard lec)
            {
                lec.requiresDraw = e.requiresDraw;
                lec.trigger = Enum.Parse<LastingEffectCard.Trigger>(e.trigger);
            }
            if (e.values != null) JsonConvert.PopulateObject(e.values.ToString(), card);
            lists[(int)card.faction].Add(card);
        }
        factionCards = Array.ConvertAll(lists, l => l.ToArray());

        emptyCard = CardObject("EmptyFactionCard");
        emptyCard.AddComponent<EmptyFactionCard>();

        // CommunityCardValues has only a copy constructor: made as Unity's serializer makes it, then filled.
        var community = new List<CommunityCardValues>();
        foreach (JObject values in file["communityCards"])
        {
            var card = (CommunityCardValues)RuntimeHelpers.GetUninitializedObject(typeof(CommunityCardValues));
            JsonConvert.PopulateObject(values.ToString(), card);
            card.StoreMovements();
            community.Add(card);
        }
        communityCards = community.ToArray();
        return true;
    }

    // A card object: its own SpriteRenderer (the art), child 0 the back, child 1 the particles (CardParticleGeneric
    // with its three child particle systems), child 2 the button sprite, child 3 the button text.
    static GameObject CardObject(string name)
    {
        GameObject go = Ui.Obj(name);
        go.AddComponent<SpriteRenderer>();
        Ui.Obj("Back", go.transform).AddComponent<SpriteRenderer>();
        GameObject particles = Ui.Obj("Particles", go.transform);
        for (int i = 0; i < 3; i++) Ui.Obj("Particle" + i, particles.transform).AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<CardParticleGeneric>();
        Ui.Obj("ButtonSprite", go.transform).AddComponent<SpriteRenderer>();
        Ui.Obj("ButtonText", go.transform).AddComponent<TextMesh>();
        return go;
    }
}
