// The tutorial scenes as their .unity files would hold them: "Tutorial" (TutorialWindow: the tutorials and the starter
// faction), "TutorialBasic" and "TutorialAdvanced" (TutorialAnimatorController on the Animator whose clip, missing here,
// fires the animation events; the Player's `event` command fires them), the main menu's tutorial buttons and reward,
// and the Resources prefabs these load.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TutorialScenes
{
    /// <summary>
    /// The index order pairs each faction with the story opener at the same index in Tutorial(),
    /// and it sets the reward alert's image order.
    /// </summary>
    static readonly string[] factions = { "alphaguard", "razorcorp", "shadowcell", "dawnlight" };

    public static void RegisterPrefabs()
    {
        Host.RegisterPrefab("AlertTutorialFactionConfirmation", () => FactionConfirmAlert("AlertTutorialFactionConfirmation"));
        // This is not the `factions` order: dawnlight comes before shadowcell, so image index i
        // matches the story openers' indices rather than the faction buttons'.
        Host.RegisterPrefab("AlertStory", () => ImageAlert("AlertStory", "Story/", "alphaguard", "razorcorp", "dawnlight", "shadowcell"));
        Host.RegisterPrefab("AlertTutorialReward", () =>
        {
            GameObject alert = ImageAlert("AlertTutorialReward", "Reward/", factions);
            // Child 1 of the alert root is the same child ImageAlert puts the picture under, so
            // the credits text sits beside it.
            Text credits = Ui.Text("RewardCredits", alert.transform.GetChild(1));
            credits.gameObject.AddComponent<GetDataToUI>().dataToGet = "TutorialCreditReward";
            return alert;
        });
        Host.RegisterPrefab("AlertFadeToBlack", () =>
        {
            AlphaFade fade = Ui.Fade(Ui.Rect("AlertFadeToBlack"), 1);
            fade.startInitialized = true;
            return fade.gameObject;
        });
    }

    // "Tutorial": the tutorials screen (basic, advanced, choose a faction, each with its "completed" mark), the faction
    // select screen (its Animator's clip fires StarterPicker.PlayClashSound), the loading screen.
    public static void Tutorial()
    {
        Ui.Obj("Main Camera").AddComponent<CameraShake>();
        GameObject sound = Ui.Obj("SoundManager");
        // The sources are created before MoWSoundManager. AddComponent on an active object runs
        // Awake at once, so anything that Awake looks up must already exist.
        sound.AddComponent<AudioSource>();
        Ui.Obj("AmbientSource", sound.transform).AddComponent<AudioSource>();
        Ui.Obj("MusicSource", sound.transform).AddComponent<AudioSource>();
        sound.AddComponent<MoWSoundManager>();

        GameObject canvas = Ui.Rect("Canvas");
        // TutorialWindow's Awake and OnEnable run inside this AddComponent, before the screen
        // fields below are assigned. Only Start and later calls see them.
        TutorialWindow tw = canvas.AddComponent<TutorialWindow>();

        tw.screenTutorial = Ui.Rect("TutorialScreen", canvas.transform);
        Transform screen = tw.screenTutorial.transform;
        Button basic = Ui.Button("BasicTutorialButton", screen, "Basic Tutorial", tw.LoadBasicTutorial);
        tw.completedBasicTutorial = Ui.Text("BasicCompleted", basic.transform, "COMPLETED").gameObject;
        Button advanced = Ui.Button("AdvancedTutorialButton", screen, "Advanced Tutorial", tw.LoadAdvancedTutorial);
        tw.completedAdvancedTutorial = Ui.Text("AdvancedCompleted", advanced.transform, "COMPLETED").gameObject;
        Ui.Button("ChooseFactionButton", screen, "Choose Your Faction", tw.OpenFactionSelect);
        // The button is built with no callback because the listener can only point at
        // SimpleLoadScene once the component exists. sceneToLoadName is set before any click can
        // read it.
        SimpleLoadScene toMenu = Ui.Button("MainMenuButton", screen, "Main Menu", null).gameObject.AddComponent<SimpleLoadScene>();
        toMenu.sceneToLoadName = "MainMenu";
        toMenu.GetComponent<Button>().onClick.AddListener(toMenu.LoadScene);

        tw.screenFactionSelect = Ui.Rect("FactionSelectScreen", canvas.transform, false);
        // Animation events reach only components on the Animator's own GameObject, so
        // StarterPicker has to share it for PlayClashSound to fire.
        tw.screenFactionSelect.AddComponent<Animator>();
        tw.screenFactionSelect.AddComponent<StarterPicker>();
        Transform select = tw.screenFactionSelect.transform;
        Ui.Text("FactionSelectTitle", select, "CHOOSE YOUR STARTER FACTION");
        // This must keep the same order as `factions`, because stories[i] is taken for faction i.
        UnityEngine.Events.UnityAction[] stories = { tw.OpenAlphaStory, tw.OpenRazorStory, tw.OpenShadowStory, tw.OpenDawnStory };
        for (int i = 0; i < factions.Length; i++)
        {
            string faction = factions[i];
            // "alphaguard" gives "Alphaguard", so the objects are named AlphaguardButton and
            // AlphaguardStoryButton, and the label reads ALPHAGUARD.
            string title = char.ToUpper(faction[0]) + faction.Substring(1);
            // The lambda captures the per-iteration local `faction`. A for loop's `i` is one
            // variable shared by every closure, so capturing it would give each button the value
            // it holds after the loop.
            Ui.Button(title + "Button", select, faction.ToUpper(), () => tw.SelectStartingFaction(faction));
            Ui.Button(title + "StoryButton", select, "Story", stories[i]);
        }
        Ui.Button("BackButton", select, "Back", tw.CloseFationSelect);

        tw.loadingScreen = Ui.Rect("LoadingScreen", canvas.transform, false);
        Ui.Text("LoadingText", tw.loadingScreen.transform, "Loading...");
    }

    public static void TutorialBasic() { Played(false); }

    public static void TutorialAdvanced() { Played(true); }

    // A played tutorial: the scores and the cards whose values the advanced clip changes, the turn banner
    // (TutorialTurnAnimation: image, six frames, text), the tap to continue that resumes the paused clip, and the
    // Animator with TutorialAnimatorController that the clip's events call.
    static void Played(bool advanced)
    {
        GameObject board = Ui.Obj("Board");
        GameObject animatorObj = Ui.Obj("TutorialAnimator");
        // The controller shares the Animator's GameObject because the clip's events call methods
        // only on components of that object.
        animatorObj.AddComponent<Animator>();
        TutorialAnimatorController tac = animatorObj.AddComponent<TutorialAnimatorController>();
        tac.p1Score = Score("P1Score", board.transform, advanced ? "8" : "0");
        tac.p2Score = Score("P2Score", board.transform, advanced ? "10" : "0");
        if (advanced)
        {
            tac.cardToDecreaseScore = Card("CardToDecreaseScore", board.transform, "6");
            tac.cardToIncreaseScore = Card("CardToIncreaseScore", board.transform, "10");
            tac.redMaterial = new Material { name = "Red" };
            tac.greenMaterial = new Material { name = "Green" };
        }

        GameObject canvas = Ui.Rect("Canvas");
        GameObject banner = Ui.Rect("TurnBanner", canvas.transform, false);
        TutorialTurnAnimation turn = banner.AddComponent<TutorialTurnAnimation>();
        turn.yourTurnImg = banner.AddComponent<Image>();
        turn.yourTurnSpr = new Sprite[6];
        // This loads YourTurn/yourturn_0 to yourturn_5. Resources.Load returns null for a missing
        // path, leaving that frame empty instead of throwing.
        for (int i = 0; i < 6; i++) turn.yourTurnSpr[i] = Resources.Load<Sprite>("YourTurn/yourturn_" + i);
        turn.YourTurnText = Ui.Text("TurnText", banner.transform);
        tac.turnAnimation = turn;
        tac.tapToContinue = Ui.Button("TapToContinue", canvas.transform, "Tap to continue", tac.ContinueAnim).gameObject;
        // It is hidden from the start so no tap can resume the clip before it pauses.
        tac.tapToContinue.SetActive(false);
    }

    static TextMeshPro Score(string name, Transform parent, string text)
    {
        TextMeshPro t = Ui.Obj(name, parent).AddComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    static TextMesh Card(string name, Transform parent, string value)
    {
        GameObject go = Ui.Obj(name, parent);
        go.AddComponent<MeshRenderer>();
        TextMesh t = go.AddComponent<TextMesh>();
        t.text = value;
        return t;
    }

    // The main menu's part: SceneLoader, the tutorial buttons (LoadTutorial, a MoWButton: the tutorials screen;
    // GoToTutorial: the basic tutorial; SimpleLoadScene.LoadSceneTutorial: the advanced one, back to the menu after)
    // and TutorialReward, which greets the player once after the starter faction is chosen.
    public static void MainMenu(Transform canvas)
    {
        Ui.Obj("SceneLoader").AddComponent<SceneLoader>();
        GameObject tutorials = Ui.Obj("TutorialsButton");
        tutorials.AddComponent<TextMesh>().text = "TUTORIAL";
        tutorials.AddComponent<LoadTutorial>();
        GoToTutorial basic = Ui.Button("PlayBasicTutorialButton", canvas, "Basic Tutorial", null).gameObject.AddComponent<GoToTutorial>();
        basic.GetComponent<Button>().onClick.AddListener(basic.LoadTutorial);
        SimpleLoadScene advanced = Ui.Button("PlayAdvancedTutorialButton", canvas, "Advanced Tutorial", null).gameObject.AddComponent<SimpleLoadScene>();
        advanced.sceneToLoadName = "TutorialAdvanced";
        advanced.GetComponent<Button>().onClick.AddListener(advanced.LoadSceneTutorial);
        Ui.Obj("TutorialReward").AddComponent<TutorialReward>();
    }

    // MowTutorialFactionConfirmAlert: backdrop, window with the title, the cards' pivot (one card image each) and the
    // confirm / cancel buttons. Also the shape of the shop's AlertStartingDeckBuy.
    public static GameObject FactionConfirmAlert(string name)
    {
        GameObject root = Ui.Rect(name);
        MowTutorialFactionConfirmAlert alert = root.AddComponent<MowTutorialFactionConfirmAlert>();
        alert.black = Ui.Fade(Ui.Rect("AlertBlack", root.transform), 0.8f);
        GameObject window = Ui.Rect("AlertWindow", root.transform);
        alert.alert = Ui.Scaling(window);
        alert.title = Ui.Text("AlertTitle", window.transform);
        alert.pivot = Ui.Rect("Cards", window.transform).transform;
        // It is made without a parent, so the card template stays outside the alert's hierarchy.
        alert.cardPrefab = Ui.Rect("Card");
        alert.cardPrefab.AddComponent<Image>();
        // Confirm closes with usingCallBack true and cancel with false. The value is fixed on each
        // button's FactionAlertClose when it is built.
        ConfirmClose(Ui.Button("FactionConfirmButton", window.transform, "Confirm", null), alert, true);
        ConfirmClose(Ui.Button("FactionCancelButton", window.transform, "Cancel", null), alert, false);
        return root;
    }

    /// <summary>
    /// onClick takes only argumentless listeners, so a component on each button holds the bool that
    /// Click passes to Close.
    /// </summary>
    static void ConfirmClose(Button b, MowTutorialFactionConfirmAlert alert, bool usingCallBack)
    {
        FactionAlertClose call = b.gameObject.AddComponent<FactionAlertClose>();
        call.alert = alert;
        call.usingCallBack = usingCallBack;
        b.onClick.AddListener(call.Click);
    }

    // A MowDefaultAlert with GenericChangeIamge: the faction's picture in the window, in the order its callers index
    // them (the story: TutorialWindow's alpha, razor, dawn, shadow; the reward: TutorialReward's).
    static GameObject ImageAlert(string name, string art, params string[] order)
    {
        GameObject root = Prefabs.Alert(name, false);
        GenericChangeIamge images = root.AddComponent<GenericChangeIamge>();
        images.target = Ui.Rect("AlertImage", root.transform.GetChild(1)).AddComponent<Image>();
        images.images = new Sprite[4];
        // There are exactly four sprites. `order` needs at least four entries or this throws
        // IndexOutOfRangeException, and any entries past the fourth are ignored.
        for (int i = 0; i < 4; i++) images.images[i] = Resources.Load<Sprite>(art + order[i]);
        return root;
    }
}

// The confirm alert's persistent onClick: MowTutorialFactionConfirmAlert.Close(bool) with its argument.
class FactionAlertClose : MonoBehaviour
{
    public MowTutorialFactionConfirmAlert alert;
    public bool usingCallBack;
    public void Click() { alert.Close(usingCallBack); }
}
