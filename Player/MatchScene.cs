// The match scene (build index 4, "Game") as its .unity file would hold it, and the Resources prefabs the match loads
// (end screens, played-card screens). The board lies along x: row r spans xDivisions[r]..xDivisions[r+1] (rows 0-2
// the local player's, 3 the centre, 4-6 the opponent's); a card dragged follows the mouse at 0.8 of its position
// (CommunityCard.OnMouseDrag), so row r is reached by dragging to x = (xDivisions[r] + 10) / 0.8, e.g. -75, -50, -25
// for rows 0, 1, 2. A faction card is played by dragging it up onto the board (e.g. to 0 0).
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class MatchScene
{
    public static void RegisterPrefabs()
    {
        Host.RegisterPrefab("VictoryEndGameScreen", () => EndScreen("VictoryEndGameScreen", "Victory"));
        Host.RegisterPrefab("DefeatEndGameScreen", () => EndScreen("DefeatEndGameScreen", "Defeat"));
        Host.RegisterPrefab("DrawEndGameScreen", () => EndScreen("DrawEndGameScreen", "Draw"));
        // The three played screens differ only in where the art and name sit. For example, the
        // legendary (4, 8) builds nine children.
        Host.RegisterPrefab("PlayedEpicScreen/PlayedLegendaryScreen_Razor_PFC", () => PlayedScreen("PlayedLegendaryScreen", 4, 8));
        Host.RegisterPrefab("PlayedEpicScreen/PlayedEpicScreen_Razor_PFC", () => PlayedScreen("PlayedEpicScreen", 3, 7));
        Host.RegisterPrefab("PlayedEpicScreen/PlayedCommonScreen_Razor_PFC", () => PlayedScreen("PlayedCommonScreen", 2, 6));
    }

    public static void Build()
    {
        // At z -10, so cards brought forward to z -5 and -8 still lie in front of the camera.
        Ui.Obj("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraShake>().transform.position = new Vector3(0, 0, -10);
        Sound();
        Ui.Obj("MusicManager").AddComponent<MusicManager>();
        Ui.Obj("RandomColorGenerator").AddComponent<RandomColorGenerator>();
        Ui.Obj("CardDesignerManager").AddComponent<CardDesignerManager>();
        Ui.Obj("CommDrawManager").AddComponent<CommDrawManager>();
        Ui.Obj("BigFaction").AddComponent<SpriteRenderer>();
        Ui.Obj("ParticleLineArea");
        Ui.Obj("ParticleLineArea2");
        Particles();
        RandomBoard();

        GameObject canvas = Ui.Rect("Canvas");
        // Four round blockers, named from 1, with their Images off.
        for (int i = 1; i <= 4; i++) Ui.Rect("BlockRound" + i, canvas.transform).AddComponent<Image>().enabled = false;
        Ui.Rect("SelectingBackground", canvas.transform).AddComponent<Image>();
        Ui.Rect("NextMoves", canvas.transform);
        GameObject score = Ui.Rect("Score", canvas.transform);
        // Read from PlayerData.instance, which the Login scene creates and keeps, so this scene
        // must be built after Login has run.
        Ui.Text("Player1NameTXT", score.transform, PlayerData.instance.localPlayer.playerName);
        Ui.Text("AlphaScore", score.transform, "0");
        Ui.Text("Player2NameTXT", score.transform, PlayerData.instance.oponentPlayer.playerName);
        Ui.Text("RazorScore", score.transform, "0");
        Ui.Rect("Player1PicIMG", score.transform).AddComponent<Image>();
        Ui.Rect("Player2PicIMG", score.transform).AddComponent<Image>();
        Ui.Rect("p1factioncount_Circle", canvas.transform).AddComponent<Image>();
        Ui.Rect("p2factioncount_Circle", canvas.transform).AddComponent<Image>();
        GameObject yourTurn = Ui.Rect("YourTurnImg", canvas.transform);
        yourTurn.AddComponent<Image>();
        Ui.Text("YourTurnText", yourTurn.transform);
        Messages(canvas.transform);
        TimerManager timer = Ui.Obj("TimerManager").AddComponent<TimerManager>();
        timer.timerText = Ui.Text("TurnTimer", canvas.transform);
        Ui.Text("Hand", canvas.transform).gameObject.AddComponent<HandView>();
        TurnOrderPicker picker = Picker(canvas.transform);
        MatchUi(canvas.transform);
        Ui.Rect("MenuDarkness", canvas.transform).AddComponent<Image>().gameObject.AddComponent<MenuDarknessSM>();
        CardDesigner();
        RowButtons(canvas.transform);
        FactionCardScrollView hand = HandViewer(canvas.transform);
        AfterlifeViewerStateMachine afterlife = AfterlifeViewer(canvas.transform);
        SkipButton skip = Ui.Button("SkipButton", canvas.transform, "Skip", null).gameObject.AddComponent<SkipButton>();
        // The button was created without a handler, so SkipAction is wired only once the
        // SkipButton exists.
        skip.GetComponent<Button>().onClick.AddListener(skip.SkipAction);
        // Parked off screen to the left when closed.
        skip.closedPosition = new Vector2(-2000, 0);

        Ui.Obj("MenuManager").AddComponent<MenuManager>().menus = new MoWGenericMenu[] { picker, hand, afterlife };

        CardManager cm = Ui.Obj("CardManager").AddComponent<CardManager>();
        cm.pf_communityCard = Host.Asset(CommunityCardPrefab);
        cm.deckPosition = new Vector3(90, 30, 0);
        cm.frontPosition = new Vector3(0, 10, -5);
        cm.showPosition = new Vector3(0, 0, -8);
        cm.P1Draw = new Vector3(-20, 10, -5);
        cm.P2Draw = new Vector3(20, 10, -5);
        cm.afterlifePosition = new Vector3(90, -30, 0);
        cm.plateauPosition = new Vector3(0, 40, 0);
        cm.minLimits = new float[] { -20, -20, -20, -20 };
        cm.maxLimits = new float[] { 20, 20, 20, 20 };
        // Row centres, each midway between two xDivisions. Row 0 is (-70 + -50) / 2 = -60, and row
        // 3, the centre, is 0.
        cm.xPositions = new float[] { -60, -40, -20, 0, 20, 40, 60 };
        cm.zPositions = new float[7];
        cm.commSeparation = 4;
        // Eight bounds for seven rows, each 20 wide. The file header shows how a drag reaches each
        // row.
        cm.xDivisions = new float[] { -70, -50, -30, -10, 10, 30, 50, 70 };

        FactionManager fm = Ui.Obj("FactionManager").AddComponent<FactionManager>();
        // The local hand sits below the board (y -45) and the opponent's above (y 45). Decks and
        // discards mirror each other through the origin.
        fm.hand1Position = new Vector3(0, -45, -1);
        fm.hand2Position = new Vector3(0, 45, -1);
        fm.deck1Position = new Vector3(-90, -40, 0);
        fm.deck2Position = new Vector3(90, 40, 0);
        // The x bounds, -70 to 70, match the outer xDivisions.
        fm.boardMinBounds = new Vector2(-70, -30);
        fm.boardMaxBounds = new Vector2(70, 30);
        fm.activeCardPosition = new Vector3(0, 0, -5);
        fm.factionDiscardPositions = new Vector3[] { new Vector3(-90, -20, 0), new Vector3(90, 20, 0) };
        fm.defaultValueMat = new Material[] { new Material() };
        fm.plusValueMat = new Material[] { new Material() };
        fm.minusValueMat = new Material[] { new Material() };

        // Just outside the board's x bounds of ±70, one per player.
        Ui.Obj("RoundEffectManager").AddComponent<RoundEffectManager>().roundEffectsPositions = new Vector3[] { new Vector3(-80, 0, 0), new Vector3(80, 0, 0) };

        GameManager gm = Ui.Obj("GameManager").AddComponent<GameManager>();
        gm.initialCommunityCardsToDraw = 3;
        // Taken from the NetworkManager kept from the Login scene.
        gm.networkManager = NetworkManager.instance;

        Ui.Obj("AIPlayer").AddComponent<AIPlayer>();
        Ui.Obj("AIPlayerNew").AddComponent<AIPlayerNew>();
    }

    // MoWSoundManager: its own source, child 0 the ambient source, child 1 the music source.
    static void Sound()
    {
        GameObject sound = Ui.Obj("SoundManager");
        sound.AddComponent<AudioSource>();
        // Created before the other sources so they are the manager's children 0 and 1. The
        // overlay, high-ambient and end-game sources follow as 2 to 4.
        Ui.Obj("AmbientSource", sound.transform).AddComponent<AudioSource>();
        Ui.Obj("MusicSource", sound.transform).AddComponent<AudioSource>();
        MoWSoundManager sm = sound.AddComponent<MoWSoundManager>();
        sm.overlaySource = Ui.Obj("OverlaySource", sound.transform).AddComponent<AudioSource>();
        sm.HighAmbientSource = Ui.Obj("HighAmbientSource", sound.transform).AddComponent<AudioSource>();
        sm.EndGameSource = Ui.Obj("EndGameSource", sound.transform).AddComponent<AudioSource>();
    }

    // ParticleManager: the area particles of each row (and the plateau), the row and row-trigger particles of the
    // lasting-effect rows, the particle prefabs it instantiates.
    static void Particles()
    {
        GameObject root = Ui.Obj("ParticleManager");
        ParticleManager pm = root.AddComponent<ParticleManager>();
        pm.basicAreaParticles = new GameObject[8];
        // Eight entries, the seven rows and the plateau, all created inactive.
        for (int i = 0; i < 8; i++) pm.basicAreaParticles[i] = Ui.Obj("AreaParticles" + i, root.transform, false);
        pm.basicRowParticles = new GameObject[4];
        pm.basicRowTriggerParticles = new rowTriggerParticles[4];
        for (int i = 0; i < 4; i++)
        {
            pm.basicRowParticles[i] = Ui.Obj("RowParticles" + i, root.transform, false);
            GameObject trigger = Ui.Obj("RowTriggerParticles" + i, root.transform); // active, as Start must have run before StopParticles
            trigger.AddComponent<ParticleSystem>();
            pm.basicRowTriggerParticles[i] = trigger.AddComponent<rowTriggerParticles>();
        }
        pm.dustCardParticle = Host.Asset(() => Particle("DustParticle"));
        pm.killDustCardParticle = Host.Asset(() => Particle("KillDustParticle"));
        pm.killSlashCardParticle = Host.Asset(() => Particle("SlashParticle"));
        pm.ressCardParticle = Host.Asset(() => Particle("RessParticle"));
    }

    static GameObject Particle(string name)
    {
        GameObject go = Ui.Obj(name);
        // A one-shot, one-second system for the card effect prefabs.
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 1;
        return go;
    }

    // The tabletop of each faction with its score art, and the board's score materials.
    static void RandomBoard()
    {
        RandomBoard board = Ui.Obj("RandomBoard").AddComponent<RandomBoard>();
        board.tabletops = new RandomBoard.Tabletop[4];
        for (int i = 0; i < 4; i++)
            board.tabletops[i] = new RandomBoard.Tabletop { ScoreFront = new Sprite(), ScoreBack = new Sprite() };
        board.p1ScoreFront = new Material();
        board.p1ScoreBack = new Material();
        board.p2ScoreFront = new Material();
        board.p2ScoreBack = new Material();
    }

    // "InGameMessages" (MessageManager) and the two speech bubbles it finds ("LocalMessage", "OpponentMessage": an
    // ObjectMovement between hidden (point 0) and shown (point 1), child 0 the bubble's Image).
    static void Messages(Transform canvas)
    {
        MessageManager mm = Ui.Rect("InGameMessages", canvas).AddComponent<MessageManager>();
        foreach (string name in new[] { "LocalMessage", "OpponentMessage" })
        {
            GameObject bubble = Ui.Rect(name, canvas);
            Ui.Rect("Bubble", bubble.transform).AddComponent<Image>();
            Text text = Ui.Text("MessageText", bubble.transform);
            if (name == "LocalMessage") mm.localText = text; else mm.opponentText = text;
            // Hidden at y -600, shown at the origin.
            Ui.Movement(bubble, new Vector3(0, -600, 0), Vector3.zero);
        }
    }

    // The leader's turn order window: "PickSelfButton" (I start) and "PickOpponentButton" (the opponent starts).
    static TurnOrderPicker Picker(Transform canvas)
    {
        GameObject go = Ui.Rect("TurnOrderPicker", canvas);
        go.AddComponent<Image>();
        go.AddComponent<Coffee.UIExtensions.UIGradient>();
        TurnOrderPicker picker = go.AddComponent<TurnOrderPicker>();
        // Empty frame arrays are assigned rather than left null.
        picker.animations = new FrameAnimation[] { new FrameAnimation { frames = new Sprite[0] } };
        picker.glowSprites = new Sprite[4];
        picker.iconAnimations = new FrameAnimation[4];
        for (int i = 0; i < 4; i++) picker.iconAnimations[i] = new FrameAnimation { frames = new Sprite[0] };
        picker.glowImage1 = Ui.Rect("Glow1", go.transform).AddComponent<Image>();
        picker.glowImage2 = Ui.Rect("Glow2", go.transform).AddComponent<Image>();
        picker.p1NameText = Ui.Text("PickerP1Name", go.transform);
        picker.p2NameText = Ui.Text("PickerP2Name", go.transform);
        picker.button1 = Ui.Button("PickSelfButton", go.transform, "I start", picker.PickSelf);
        picker.button2 = Ui.Button("PickOpponentButton", go.transform, "Opponent starts", picker.PickOpponent);
        picker.iconImage1 = Ui.Rect("Icon1", go.transform).AddComponent<Image>();
        picker.iconImage2 = Ui.Rect("Icon2", go.transform).AddComponent<Image>();
        picker.timerBar = Ui.Rect("TimerBar", go.transform).GetComponent<RectTransform>();
        return picker;
    }

    // UIManager: round texts, the action text, the next-movement item prefab, discard and afterlife counts, the turn
    // sprite frames, the turn particles (with their sub-emitter) and the round indicators (ten points: start, eight
    // rounds, end).
    static void MatchUi(Transform canvas)
    {
        UIManager ui = Ui.Rect("UIManager", canvas).AddComponent<UIManager>();
        GameObject rounds = Ui.Rect("Rounds", canvas);
        ui.roundTexts = new Text[8];
        // Indexed from 0 but named and labelled from 1, so roundTexts[0] is "Round1".
        for (int i = 0; i < 8; i++) ui.roundTexts[i] = Ui.Text("Round" + (i + 1), rounds.transform, (i + 1).ToString());
        ui.debugActions = Ui.Rect("DebugActions", canvas, false).AddComponent<Text>();
        ui.txtAction = Ui.Text("ActionText", canvas);
        ui.nextMovesItem = Host.Asset(NextMovementPrefab);
        ui.discardBubbleOwn = Ui.Rect("DiscardBubbleOwn", canvas).AddComponent<Image>();
        ui.discardBubbleOpp = Ui.Rect("DiscardBubbleOpp", canvas).AddComponent<Image>();
        ui.discardCountOwn = Ui.Text("DiscardCountOwn", ui.discardBubbleOwn.transform);
        ui.discardCountOpp = Ui.Text("DiscardCountOpp", ui.discardBubbleOpp.transform);
        ui.afterlifeCount = Ui.Text("AfterlifeCount", canvas);
        ui.yourTurnSpr = new Sprite[6];
        ui.animatedSprites = new UIManager.AnimatedSprite[0];
        GameObject particles = Ui.Obj("YourTurnParticles");
        ui.yourTurnParticles = particles.AddComponent<ParticleSystem>();
        ParticleSystem sub = Ui.Obj("YourTurnSubParticles", particles.transform).AddComponent<ParticleSystem>();
        ui.yourTurnParticles.subEmitters.AddSubEmitter(sub, ParticleSystemSubEmitterType.Birth, ParticleSystemSubEmitterProperties.InheritNothing);
        Vector3[] points = new Vector3[10];
        // Points at y 0, -40, … -360: point 0 is the start, 1 to 8 the rounds, 9 the end. Both
        // indicators get the same points.
        for (int i = 0; i < 10; i++) points[i] = new Vector3(0, -40 * i, 0);
        GameObject self = Ui.Rect("SelfRoundIndicator", rounds.transform);
        self.AddComponent<Image>();
        ui.selfRoundInd = Ui.Movement(self, points);
        GameObject opp = Ui.Rect("OppRoundIndicator", rounds.transform);
        opp.AddComponent<Image>();
        ui.oppRoundInd = Ui.Movement(opp, points);
    }

    // The art and words CanvasCommCardDesigner composes a card from: one a colour (8) or a starting position (3).
    static void CardDesigner()
    {
        // Found by name, so this must run after Build has created "CardDesignerManager".
        CardDesignerManager cd = GameObject.Find("CardDesignerManager").GetComponent<CardDesignerManager>();
        Sprite[] Sprites(int n) { Sprite[] s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = new Sprite(); return s; }
        cd.borders = Sprites(8);
        cd.headers = Sprites(3);
        cd.commMoveBacks = Sprites(8);
        cd.commMoveBacksRounded = Sprites(8);
        cd.factIcons = Sprites(3);
        cd.shieldBacks = Sprites(8);
        cd.shieldBorders = Sprites(3);
        cd.startingPosStrings = new[] { "Recruits ", "Loyalists ", "Allies " };
        cd.communitiesStrings = new[] { "Law Enforcers", "Underground", "Religion", "Activists", "Union", "Entertainers", "Government", "Corporation" };
    }

    // RowSelectButtons: "RowButton1" .. "RowButton5", shown for the rows a SelectRow offers.
    static void RowButtons(Transform canvas)
    {
        RowSelectButtons rows = Ui.Rect("RowSelectButtons", canvas).AddComponent<RowSelectButtons>();
        rows.rowButtons = new GameObject[5];
        for (int r = 1; r <= 5; r++)
        {
            // The for loop's r is a single variable shared by every pass. Without this copy, each
            // button's lambda would read r after the loop ends, which is 6, and every button would
            // select row 6.
            int row = r;
            rows.rowButtons[r - 1] = Ui.Button("RowButton" + r, rows.transform, "Row " + r, () => rows.Select(row)).gameObject;
            // Hidden until a SelectRow offers the row. Names count from 1, the array from 0.
            rows.rowButtons[r - 1].SetActive(false);
        }
    }

    // FactionCardScrollView: child 0 the viewport with ten card slots "HandCard0".. (CanvasFactionCard: the card's art,
    // whose name "CardName" shows here, the eye icon, the button "HandCardButton0".. that picks it), the close button
    // and the reopen button ("ReopenHandButton", a HideableCanvas).
    static FactionCardScrollView HandViewer(Transform canvas)
    {
        GameObject go = Ui.Rect("FactionCardScrollView", canvas);
        FactionCardScrollView view = go.AddComponent<FactionCardScrollView>();
        view.openPosition = new Vector2(0, 300);
        GameObject viewport = Ui.Rect("Viewport", go.transform);
        view.cards = new CanvasFactionCard[10];
        for (int i = 0; i < 10; i++)
        {
            CanvasFactionCard slot = view.cards[i] = Ui.Rect("HandCard" + i, viewport.transform).AddComponent<CanvasFactionCard>();
            slot.sprite = Ui.Rect("CardArt", slot.transform).AddComponent<Image>();
            Ui.Text("CardName", slot.sprite.transform).gameObject.AddComponent<SpriteName>().image = slot.sprite;
            slot.visibleSprite = Ui.Rect("Visible", slot.transform).AddComponent<Image>();
            // Declared inside the loop, so each button's lambda keeps its own slot's art object.
            // PressedCardButton receives that art, not the slot.
            GameObject art = slot.sprite.gameObject;
            Button button = Ui.Button("HandCardButton" + i, slot.transform, null, () => view.PressedCardButton(art));
            slot.button = button.gameObject;
            slot.buttonText = Ui.Text("Label", button.transform);
            slot.button.SetActive(false);
        }
        view.closeButton = Ui.Button("HandCloseButton", go.transform, "Close", view.Close).gameObject;
        Button reopen = Ui.Button("ReopenHandButton", canvas, "Hand", view.Reopen);
        view.reopenButton = reopen.gameObject.AddComponent<HideableCanvas>();
        // Parked off screen to the left while hidden.
        view.reopenButton.hiddenPosition = new Vector2(-2000, 0);
        view.visibleEye = new Sprite();
        view.notVisibleEye = new Sprite();
        return view;
    }

    // AfterlifeViewerStateMachine: slides between hidden (point 0) and shown (point 1); child 0 the viewport with the
    // filler's 80 card slots "AfterlifeCard0".. (CanvasCommCardDesigner: name, value, the button
    // "AfterlifeCardButton0".. that picks the card for CommReviveSelect), and the close button.
    static AfterlifeViewerStateMachine AfterlifeViewer(Transform canvas)
    {
        GameObject go = Ui.Rect("AfterlifeViewer", canvas);
        // Hidden at y -800, shown at the origin.
        Ui.Movement(go, new Vector3(0, -800, 0), Vector3.zero);
        AfterlifeViewerStateMachine viewer = go.AddComponent<AfterlifeViewerStateMachine>();
        GameObject viewport = Ui.Rect("Viewport", go.transform);
        AfterlifeViewerFiller filler = viewport.AddComponent<AfterlifeViewerFiller>();
        filler.cards = new CanvasCommCardDesigner[80];
        // CanvasCard builds each of the 80 slots inactive.
        for (int i = 0; i < 80; i++) filler.cards[i] = CanvasCard("AfterlifeCard" + i, viewport.transform, "AfterlifeCardButton" + i);
        viewer.filler = filler;
        viewer.closeButton = Ui.Button("AfterlifeCloseButton", go.transform, "Close", viewer.CloseAfterlifeViewer).gameObject;
        return viewer;
    }

    static CanvasCommCardDesigner CanvasCard(string name, Transform parent, string buttonName)
    {
        GameObject go = Ui.Rect(name, parent, false);
        CanvasCommCardDesigner card = go.AddComponent<CanvasCommCardDesigner>();
        Image Img(string n) => Ui.Rect(n, go.transform).AddComponent<Image>();
        card.border = Img("Border");
        card.header = Img("Header");
        card.commDrawIcons = new[] { Img("Draw0"), Img("Draw1"), Img("Draw2") };
        card.commMoveBacks = new[] { Img("Move0"), Img("Move1"), Img("Move2") };
        card.commMoveTexts = new Text[3];
        // Each move text sits under its own move back, so all three can share the name "MoveText".
        for (int i = 0; i < 3; i++) card.commMoveTexts[i] = Ui.Text("MoveText", card.commMoveBacks[i].transform);
        card.factionPlay = Img("FactionPlay");
        card.shieldBack = Img("ShieldBack");
        card.shieldBorder = Img("ShieldBorder");
        card.artwork = Img("Art");
        card.cardName = Ui.Text("Name", go.transform);
        card.value = Ui.Text("Value", go.transform);
        card.startPosAndSector = Ui.Text("Sector", go.transform);
        card.button = Ui.Button(buttonName, go.transform, null, card.ButtonAction);
        card.buttonText = Ui.Text("Label", card.button.transform);
        return card;
    }

    static GameObject NextMovementPrefab()
    {
        GameObject go = Ui.Rect("NextMovement");
        NextMovement next = go.AddComponent<NextMovement>();
        next.backgroundColor = go.AddComponent<Image>();
        next.txtMovements = Ui.Text("Movements", go.transform, "0");
        next.rect = go.GetComponent<RectTransform>();
        return go;
    }

    // The community card: child 0 the back, 1 the particles (CardParticleGeneric over three child systems), 2 the card
    // button under the card (GenericCardButton, tagged "CardButton", a 2D collider that CardManager finds under the
    // mouse; shown with its text, child 3, while the card is enlarged and offered to a faction card's choice), 4 the
    // chain, 5 the value (CommCardDesigner.value), 6 the art, 7 the debug text (hidden), 8 the place BoardCard writes,
    // 9 and 10 the face details the revive hides; BoardCard names it after its id.
    static GameObject CommunityCardPrefab()
    {
        // Children are created in the order the comment above lists. BoardCard reaches "Value" and
        // "Place" by index (5 and 8), so adding, removing or reordering a child here shifts those
        // indices.
        GameObject go = Ui.Obj("CommunityCard");
        Ui.Obj("Back", go.transform).AddComponent<SpriteRenderer>();
        GameObject particles = Ui.Obj("Particles", go.transform);
        for (int i = 0; i < 3; i++) Ui.Obj("Particle" + i, particles.transform).AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<CardParticleGeneric>();
        GameObject button = Ui.Obj("CardButton", go.transform, false);
        button.transform.localPosition = new Vector3(0, -6, 0);
        button.tag = "CardButton";
        button.AddComponent<SpriteRenderer>();
        button.AddComponent<Collider2D>().size = new Vector2(6, 3);
        button.AddComponent<GenericCardButton>();
        Ui.Obj("ButtonText", go.transform, false).AddComponent<TextMesh>();
        Ui.Obj("Chain", go.transform, false);
        GameObject value = Ui.Obj("Value", go.transform);
        value.AddComponent<MeshRenderer>();
        SpriteRenderer art = Ui.Obj("Art", go.transform).AddComponent<SpriteRenderer>();
        TextMesh debug = Ui.Obj("DebugText", go.transform, false).AddComponent<TextMesh>();
        Ui.Obj("Place", go.transform).AddComponent<TextMesh>();
        Ui.Obj("Details", go.transform);
        Ui.Obj("Icons", go.transform);

        go.AddComponent<CardComp>().cardType = CardType.community;
        go.AddComponent<CommCardStatusManager>();
        CommCardDesigner designer = go.AddComponent<CommCardDesigner>();
        designer.value = value.AddComponent<TextMesh>();
        CommunityCard card = go.AddComponent<CommunityCard>();
        card.artwork = art;
        card.designer = designer;
        card.debugText = debug;
        go.AddComponent<BoardCard>();
        return go;
    }

    // An end screen: the result, both scores (GetDataToUI), the gains (each text's row, its parent's parent, shows
    // only with a gain) and the way back to the menu.
    static GameObject EndScreen(string name, string result)
    {
        GameObject root = Ui.Rect(name);
        Ui.Text("Result", root.transform, result);
        Data("P1Score", root.transform, "P1Score");
        Data("P2Score", root.transform, "P2Score");
        foreach (string gain in new[] { "MatchCurrencyGained", "MatchExperienceGained", "MatchMmrGained" })
        {
            GameObject row = Ui.Rect(gain + "Row", root.transform);
            Ui.Text("Label", row.transform, gain == "MatchCurrencyGained" ? "Credits" : gain == "MatchExperienceGained" ? "Experience" : "MMR");
            // Data names the Text after the gain and puts it under "Value" under the row. The
            // Text's parent's parent is therefore the row that shows only with a gain.
            Data(gain, Ui.Rect("Value", row.transform).transform, gain);
        }
        // Created without a handler, because mainMenuButtonCard can be added only once the button
        // exists. Its ButtonPressed is wired just below.
        Button back = Ui.Button("MainMenuButton", root.transform, "Main Menu", null);
        mainMenuButtonCard toMenu = back.gameObject.AddComponent<mainMenuButtonCard>();
        back.onClick.AddListener(toMenu.ButtonPressed);
        return root;
    }

    static void Data(string name, Transform parent, string dataToGet)
    {
        GameObject go = Ui.Rect(name, parent);
        go.AddComponent<Text>();
        go.AddComponent<GetDataToUI>().dataToGet = dataToGet;
    }

    // The played-card screen: the card's art at child imageIndex (Image), its name at child textIndex (TMP).
    static GameObject PlayedScreen(string name, int imageIndex, int textIndex)
    {
        GameObject root = Ui.Rect(name);
        // Builds children 0 to textIndex inclusive, textIndex + 1 in all. For example, (2, 6)
        // gives seven children, with the Image on child 2 and the TMP text on child 6. An
        // imageIndex above textIndex would get no Image.
        for (int i = 0; i <= textIndex; i++)
        {
            GameObject child = Ui.Rect(name + "Part" + i, root.transform);
            if (i == imageIndex) child.AddComponent<Image>();
            if (i == textIndex) child.AddComponent<TextMeshProUGUI>();
        }
        return root;
    }
}

// Unity draws the board; here a community card is named after its id (so `mouse ID ...` reaches it) and its "Place"
// text says where it lies (row 0-6, plateau) while it is face up on the board.
public class BoardCard : MonoBehaviour
{
    CommunityCard card;
    TextMesh place;

    void Start()
    {
        card = GetComponent<CommunityCard>();
        place = transform.GetChild(8).GetComponent<TextMesh>();
    }

    void Update()
    {
        // Renamed every frame, so the object's name follows cardID.
        gameObject.name = card.cardID;
        int row = CardManager.instance.FindCurrentPosition(card);
        // FindCurrentPosition is read here as 7 for the plateau, 0 to 6 for a row, and below 0 for
        // neither. 7 is tested first because it would also pass row >= 0. Off the board the text
        // is empty.
        place.text = row == 7 ? "plateau" : row >= 0 ? "row " + row + ", " + card.properties.cardName + " (" + card.properties.startingPosition + ", " + card.properties.cardColor + ")" + (GameManager.instance.possiblePicks.Contains(card) ? " [can move]" : "") : "";
        // The value shows on the plateau too, since 7 passes row >= 0.
        transform.GetChild(5).gameObject.SetActive(row >= 0);
    }
}

// Unity shows the local player's hand; here its Text lists the cards' ids and names.
public class HandView : MonoBehaviour
{
    void Update()
    {
        string hand = "";
        // Rebuilt every frame as "id name, id name". An empty hand leaves the text empty.
        foreach (FactionCard card in FactionManager.instance.P1Hand) hand += (hand == "" ? "" : ", ") + card.cardID + " " + card.cardName;
        GetComponent<Text>().text = hand;
    }
}

// Unity shows a card's art; here a Text under the Image names it (the art's path ends with the card's name).
public class SpriteName : MonoBehaviour
{
    public Image image;

    void Update()
    {
        // Keeps what follows the last '_', so "Art_Knight" gives "Knight". With no '_',
        // LastIndexOf gives -1 and the whole name shows. A null sprite gives an empty text.
        GetComponent<Text>().text = image.sprite != null ? image.sprite.name.Substring(image.sprite.name.LastIndexOf('_') + 1) : "";
    }
}
