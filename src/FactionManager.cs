/*
 * Holds the match's faction-card state as a scene singleton: each player's deck, hand, discard
 * pile and list of spawned cards, plus per-faction copy counters. Awake resets the runtime lists
 * and moves the hand and deck anchors for the screen width. Start rebuilds the copy counters from
 * PlayerData's catalogues, and FillFactionDecks spawns both decks from the players' card ID lists.
 * DrawFaction moves a deck's head card into a hand and re-lays both hands. CustomUpdate advances
 * only the first pending faction card, so queued cards resolve one at a time. The P1/p1 lists are
 * chosen by matching a name to localPlayer.playerName, and any other name maps to the P2/p2 lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class FactionManager : MonoBehaviour {

    /// <summary>
    /// Set to the last instance that ran Awake; other scripts reach the manager through it.
    /// </summary>
    public static FactionManager instance;

    /// <summary>
    /// Per-faction copy counters, one entry per card in the matching PlayerData catalogue; Start
    /// replaces whatever the Inspector held.
    /// </summary>
    public FactionCardAndCopies[] alphaguardCopies;
    public FactionCardAndCopies[] razorcorpCopies;
    public FactionCardAndCopies[] shadowCellCopies;
    public FactionCardAndCopies[] dawnlightCopies;

    [Space(20)] [HideInInspector]
    public List<FactionCard> p1factioncards;
    [Space(20)] [HideInInspector]
    public List<FactionCard> p2factioncards;

    public List<FactionCard> P1FactionDeck;
    public List<FactionCard> P2FactionDeck;

    public List<FactionCard> P1Hand;
    public List<FactionCard> P2Hand;

    public List<FactionCard> p1Discard;
    public List<FactionCard> p2Discard;

    public LastingEffectCard[] rowEffectsCards;
    public List<LastingEffectCard> rowEffects;
    public List<LastingEffectCard> rowEffectsPlaying;
    public bool playingRowEffects;


    [HideInInspector] public FactionCard lastFactionPlayed;
    /// <summary>
    /// Cards waiting to resolve; only index 0 is updated by CustomUpdate.
    /// </summary>
    public List<FactionCard> pendingFactionCards;
    public List<CommunityCard> possiblePicks;

    public int counter;
    public Material[] defaultValueMat;
    public Material[] plusValueMat;
    public Material[] minusValueMat;

    [Header("Positions")]
    public Vector3 hand1Position;
    public Vector3 hand2Position;
    public Vector3 deck1Position;
    public Vector3 deck2Position;
    public Vector2 boardMinBounds;
    public Vector2 boardMaxBounds;
    public Vector3 activeCardPosition;
    public Vector3[] factionDiscardPositions;

    public bool canPlayFaction;

    void Awake()
    {
        instance = this;

        pendingFactionCards = new List<FactionCard>();
        possiblePicks = new List<CommunityCard>();

        p1Discard = new List<FactionCard>();
        p2Discard = new List<FactionCard>();

        rowEffects = new List<LastingEffectCard>();
        rowEffectsCards = new LastingEffectCard[4];

        // Extra width beyond 4:3, scaled by 15 units. At 16:9, (1.778 - 1.333) * 15 ≈ 6.67, so
        // player 1's hand and deck move 6.67 left and player 2's move 6.67 right; 4:3 gives 0, and
        // narrower screens pull them inward.
        float aspect = Camera.main.aspect;
        float extra = (aspect - (4f / 3f)) * 15f;
        hand1Position.x -= extra;
        deck1Position.x -= extra;
        hand2Position.x += extra;
        deck2Position.x += extra;

    }

    /// <summary>
    /// Maps a faction to its counter array; a value with no case returns an empty array, not null.
    /// </summary>
    public FactionCardAndCopies[] GetCopiesArray(Factions faction)
    {
        FactionCardAndCopies[] array = new FactionCardAndCopies[0];
        switch (faction)
        {
            case Factions.alphaguard:
                array = alphaguardCopies;
                break;
            case Factions.razorcorp:
                array = razorcorpCopies;
                break;
            case Factions.shadowcell:
                array = shadowCellCopies;
                break;
            case Factions.dawnlight:
                array = dawnlightCopies;
                break;
        }
        return array;
    }

    public FactionCard[] GetCardsArray(Factions faction)
    {
        FactionCard[] array = new FactionCard[0];
        switch (faction)
        {
            case Factions.alphaguard:
                array = PlayerData.instance.alphaguardCards;
                break;
            case Factions.razorcorp:
                array = PlayerData.instance.razorcorpCards;
                break;
            case Factions.shadowcell:
                array = PlayerData.instance.shadowcellCards;
                break;
            case Factions.dawnlight:
                array = PlayerData.instance.dawnlightCards;
                break;
        }
        return array;
    }

    /// <summary>
    /// Replaces the field with fresh counters, one per catalogue card in the same order, each
    /// starting at 0 copies; the ref parameter lets the new array replace the field itself.
    /// </summary>
    void InitializeCopies(ref FactionCardAndCopies[] array,Factions faction)
    {
        FactionCard[] cards = GetCardsArray(faction);
        int cardCount = cards.Length;
        array = new FactionCardAndCopies[cardCount];
        for(int i = 0; i < cardCount; i++)
        {
            array[i] = new FactionCardAndCopies(cards[i].cardID);
        }
    }


    /// <summary>
    /// Runs after every Awake, so PlayerData.instance must be assigned by then.
    /// </summary>
    void Start()
    {

        InitializeCopies(ref alphaguardCopies, Factions.alphaguard);
        InitializeCopies(ref razorcorpCopies, Factions.razorcorp);
        InitializeCopies(ref shadowCellCopies, Factions.shadowcell);
        InitializeCopies(ref dawnlightCopies, Factions.dawnlight);
        Debug.Log("alpha tiene " + alphaguardCopies.Length);
        Debug.Log("razor tiene " + razorcorpCopies.Length);
        Debug.Log("shadow tiene " + shadowCellCopies.Length);
        Debug.Log("dawn tiene " + dawnlightCopies.Length);

    }


    /// <summary>
    /// Called once per tick from outside. Against a human opponent the head card runs CustomUpdate;
    /// against the AI it runs CustomAIUpdate when GameManager's turn equals 2 and CustomUpdate
    /// otherwise.
    /// </summary>
    public void CustomUpdate()
    {
        if (!PlayerData.instance.oponentPlayer.isAI)
        {
            if (pendingFactionCards.Count != 0)
            {
                pendingFactionCards[0].CustomUpdate();
            }

        }
        else
        {
            if (pendingFactionCards.Count != 0)
            {
                if(GameManager.instance.turn == 2)
                {
                    pendingFactionCards[0].CustomAIUpdate();
                }
                else
                {
                    pendingFactionCards[0].CustomUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Calls FinishPick only when the head card's first action is exactly a GMAction (GetType
    /// equality, so subclasses don't match); an empty queue or action list is ignored.
    /// </summary>
    public void RemoveGMAction()
    {
        if(pendingFactionCards.Count > 0)
        {
            if(pendingFactionCards[0].actions.Count > 0)
            {
                if(pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                {

                    ((GMAction)pendingFactionCards[0].actions[0]).FinishPick();
                }
            }
        }
    }

    /// <summary>
    /// The loop doesn't stop at a match, so with duplicate IDs the last match wins; null is
    /// returned when nothing matches.
    /// </summary>
    public FactionCard GetFactionCardByID(string owner, string cardID)
    {
        FactionCard facCard = null;
        if (owner == PlayerData.instance.localPlayer.playerName)
        {
            foreach (FactionCard c in p1factioncards)
            {
                if (c.cardID == cardID)
                {
                    facCard = c;
                }
            }
        }
        else
        {
            foreach (FactionCard c in p2factioncards)
            {
                if (c.cardID == cardID)
                {
                    facCard = c;
                }
            }
        }
        return facCard;
    }



    /// <summary>
    /// Spaces each hand as 15 units split over its cards, but never closer than 2, with each later
    /// card 0.03 further along negative z. With 5 cards the spacing is max(3, 2) = 3 and the start
    /// is anchor - (5/2 = 2) * 3, giving -6, -3, 0, 3, 6. With 4 cards, the integer division 4/2
    /// gives -7.5 to 3.75, half a step left of centre. An empty hand skips its loop.
    /// </summary>
    public void AlignHands()
    {
        float minOffset = 2f;
        float avSpace = 15f;
        Vector3 extraOffset = new Vector3(0, 0, -0.03f);
        Vector3 offset = new Vector3(Mathf.Max(avSpace / P1Hand.Count, minOffset),0, 0);
        Vector3 pos = hand1Position - (float)(P1Hand.Count / 2) * offset;

        for (int i = 0; i < P1Hand.Count; i++)
        {
            P1Hand[i].position = pos + (float)i * offset + (float)i * extraOffset;
            P1Hand[i].angleOnHand = 0;
        }

        offset = new Vector3(Mathf.Max(avSpace / P2Hand.Count, minOffset), 0, 0);
        pos = hand2Position - (float)(P2Hand.Count / 2) * offset;

        for (int i = 0; i < P2Hand.Count; i++)
        {
            P2Hand[i].position = pos + (float)i * offset + (float)i * extraOffset;
            P2Hand[i].angleOnHand = 0;
        }
    }


    /// <summary>
    /// Moves index 0 of one deck into a hand, with deck and hand owners given separately. The deck
    /// must not be empty, because index 0 is read without a check. The local hand shows the card
    /// face up and unrotated and the other hand face down; both hands are re-laid afterwards.
    /// </summary>
    public FactionCard DrawFaction(string deckOwner, string handOwner)
    {
        FactionCard card;
        if (deckOwner == PlayerData.instance.localPlayer.playerName)
        {
            card = P1FactionDeck[0];
            card.UpdateArtWork();
            P1FactionDeck.Remove(card);
        }
        else
        {
            card = P2FactionDeck[0];
            card.UpdateArtWork();
            P2FactionDeck.Remove(card);
        }

        if (handOwner == PlayerData.instance.localPlayer.playerName)
        {
            P1Hand.Add(card);
            card.rend.enabled = true;
            card.displayFace = DisplayFace.front;
            card.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            P2Hand.Add(card);
            card.rend.enabled = true;
            card.displayFace = DisplayFace.back;
        }
        card.isInDeck = false;
        card.DisplSize = DisplaySize.normal;
        card.displayRotation = DisplayRotation.hand;
        AlignHands();

        return card;
    }

    /// <summary>
    /// Clones each catalogue card whose ID appears in a player's ID list, placed at the deck anchor
    /// turned 180° on y, so each deck follows its list's order. The local deck searches the
    /// selected deck's faction; each opponent ID names its own faction. IDs with no match add
    /// nothing.
    /// </summary>
    public void FillFactionDecks()
    {
        for (int i = 0; i < PlayerData.instance.localPlayer.cards.Length; i++)
        {
            if (PlayerData.instance.selectedDeck.factions == Factions.alphaguard)
            {
                foreach (FactionCard c in PlayerData.instance.alphaguardCards)
                {
                    if (c.cardID == PlayerData.instance.localPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck1Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P1FactionDeck.Add(ins);
                    }
                }
            }
            else if (PlayerData.instance.selectedDeck.factions == Factions.razorcorp)
            {
                foreach (FactionCard c in PlayerData.instance.razorcorpCards)
                {
                    if (c.cardID == PlayerData.instance.localPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck1Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P1FactionDeck.Add(ins);
                    }
                }
            }
            else if (PlayerData.instance.selectedDeck.factions == Factions.dawnlight)
            {
                foreach (FactionCard c in PlayerData.instance.dawnlightCards)
                {
                    if (c.cardID == PlayerData.instance.localPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck1Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P1FactionDeck.Add(ins);
                    }
                }
            }
            else if (PlayerData.instance.selectedDeck.factions == Factions.shadowcell)
            {
                foreach (FactionCard c in PlayerData.instance.shadowcellCards)
                {
                    if (c.cardID == PlayerData.instance.localPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck1Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P1FactionDeck.Add(ins);
                    }
                }
            }
        }
        

        // Only the opponent's first card sets the timer and UI colours.
        bool firstPlayerPlayer = false;
        
        for (int i = 0; i < PlayerData.instance.oponentPlayer.cards.Length; i++)
        {
            // The text before the first '-' gives the faction: 1 alphaguard, 2 razorcorp, 3
            // shadowcell, 4 dawnlight; 3 also selects colour index 2. Values outside 1–4 are
            // clamped, and a non-numeric prefix makes Convert.ToInt32 throw.
            string[] ids = PlayerData.instance.oponentPlayer.cards[i].Split('-');
            int faction = System.Convert.ToInt32(ids[0]);
            faction = Mathf.Clamp(faction,1,4);
            if(!firstPlayerPlayer)
            {
                firstPlayerPlayer = true;
                TimerManager.instance.ColorizeTimeBanks(faction-1);
                UIManager.instance.ColorizeUI(faction-1);
            }
            if (faction == 1)
            {
                foreach (FactionCard c in PlayerData.instance.alphaguardCards)
                {
                    if (c.cardID == PlayerData.instance.oponentPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck2Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P2FactionDeck.Add(ins);
                    }
                }
            }
            else if (faction == 2)
            {
                foreach (FactionCard c in PlayerData.instance.razorcorpCards)
                {
                    if (c.cardID == PlayerData.instance.oponentPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck2Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P2FactionDeck.Add(ins);
                    }
                }
            }
            else if (faction == 3)
            {
                foreach (FactionCard c in PlayerData.instance.shadowcellCards)
                {
                    if (c.cardID == PlayerData.instance.oponentPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck2Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P2FactionDeck.Add(ins);
                    }
                }
            }
            else if (faction == 4)
            {
                foreach (FactionCard c in PlayerData.instance.dawnlightCards)
                {
                    if (c.cardID == PlayerData.instance.oponentPlayer.cards[i])
                    {
                        FactionCard ins = Instantiate(c.gameObject, deck2Position, Quaternion.Euler(0, 180, 0)).GetComponent<FactionCard>();
                        P2FactionDeck.Add(ins);
                    }
                }
            }

        }

        // Owners and lookup lists are filled after both decks are built, so the lookups keep every
        // spawned card even after it is drawn.
        foreach (FactionCard fCar in P1FactionDeck)
        {
            fCar.owner = PlayerData.instance.localPlayer.playerName;
            p1factioncards.Add(fCar);
        }
        foreach (FactionCard fCar in P2FactionDeck)
        {
            fCar.owner = PlayerData.instance.oponentPlayer.playerName;
            p2factioncards.Add(fCar);
        }
    }

    public void ShuffleFactionDecks()
    {

    }

    /// <summary>
    /// Copies never enter a discard pile; any name but the local player's goes to pile 2, and the
    /// UI count refreshes only when a card is added.
    /// </summary>
    public void AddToDiscard(FactionCard card,string discardOwnerName)
    {
        if (!card.isCopy)
        {
            if (discardOwnerName == PlayerData.instance.localPlayer.playerName)
            {
                p1Discard.Add(card);
            }
            else
            {
                p2Discard.Add(card);
            }
            UIManager.instance.UpdateDiscardCounts();
        }
    }

    public class FactionCardAndCopies
    {
        public string cardID;
        public int copies;

        public FactionCardAndCopies(string _cardID)
        {
            cardID = _cardID;
        }
    }

}
