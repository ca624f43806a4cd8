/*
 * Drives the match screen's UI as a scene-wide singleton that other scripts reach through
 * instance, which Awake sets. Start finds most of the screen's widgets by object name, so the
 * public methods and the per-frame loops depend on it having run. Each frame, Update rebuilds the
 * pending-action debug text, fades the two player portraits toward whichever side's turn it is,
 * fades the card-selection backdrop and refreshes the discard and afterlife counters. FixedUpdate
 * steps the turn banner started by YourTurnSprt and eases each AnimatedSprite in or out. Other
 * managers call in to update rounds, scores and the queue of movement badges, and EndGame reports
 * the match result over the network once, from the host only.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    //*********INSTANCE*********
    public static UIManager instance;
    //**********************
    public Text[] roundTexts;
    public Text debugActions;

    /// <summary>
    /// Last pending-action count that was written into debugActions; the no-faction-card branch of
    /// Update compares against it and rebuilds the text only when the count changes.
    /// </summary>
    int debugActionsCount;
    int debugActionsFactCardCount;

    public Text txtAction;

    [Space]
    public GameObject nextMovesItem;
    /// <summary>
    /// Queue of movement badges: new badges are appended at the end and index 0 is the front one
    /// that ChangeRemainingMovements counts down. Start replaces this list with an empty one.
    /// </summary>
    public List<NextMovement> nextMovesItemArray;

    private GameObject nextMoves;

    [HideInInspector]
    public Text alphaScore;
    [HideInInspector]
    public Text razorScore;

    [Header("Faction Discards")]
    public Image discardBubbleOwn;
    public Image discardBubbleOpp;
    public Text discardCountOwn;
    public Text discardCountOpp;

    /// <summary>
    /// Portrait images are tinted black, and only their alpha is changed, so they act as darkening
    /// overlays.
    /// </summary>
    private Text p1Name, p2Name;
    private Image p1Img, p2Img;
    private Color InactiveImgsColor;
    private Color inactiveTXTColor;

    //*********YOUR TURN SPRITE CONSTANTS*********
    int yourTurnAnimationFrames = 3;
    [Header("Other Stuff")]
    public Sprite[] yourTurnSpr;

    Image yourTurnImg;
    int yourTurnCounter;
    bool enableYourTurnSprite;
    Text YourTurnText;

	/// <summary>
	/// Set by other scripts; Update eases the backdrop alpha toward 0.8 while it is true and toward
	/// 0 while it is false.
	/// </summary>
	public bool selectingCardBackground;
    Image selectingCardBackgroundIMG;

	bool lastScreen;
    bool alreadyPlayedEndgameSound;

    public Text afterlifeCount;
    [Header("Animated Sprites")]
    [NotReorderable]
    public AnimatedSprite[] animatedSprites;

    /// <summary>
    /// Makes sure EndGame sends its network result only on its first call.
    /// </summary>
    bool endOnce;

    //particles
    public ParticleSystem yourTurnParticles;

    /// <summary>
    /// Both indicators step forward once per turn announcement in YourTurnSprt.
    /// </summary>
    public ObjectMovement selfRoundInd;
    public ObjectMovement oppRoundInd;

    void Awake()
    {
        // Assigned in Awake rather than Start so other scripts can use instance from their own
        // Start.
        instance = this;
    }
    void Start()
    {
        // GameObject.Find returns null when no active object has the name, and the chained
        // GetComponent calls below would then throw, so these scene objects must exist under
        // exactly these names.
        nextMoves = GameObject.Find("NextMoves");
        selectingCardBackgroundIMG = GameObject.Find("SelectingBackground").GetComponent<Image>();

        nextMovesItemArray = new List<NextMovement>();

        alphaScore = GameObject.Find("AlphaScore").GetComponent<Text>();
        razorScore = GameObject.Find("RazorScore").GetComponent<Text>();

        yourTurnImg = GameObject.Find("YourTurnImg").GetComponent<Image>();

        p1Name = GameObject.Find("Player1NameTXT").GetComponent<Text>();
        p2Name = GameObject.Find("Player2NameTXT").GetComponent<Text>();
        p1Img = GameObject.Find("Player1PicIMG").GetComponent<Image>();
        p2Img = GameObject.Find("Player2PicIMG").GetComponent<Image>();
        // Only the alpha (0.5) of this color is used: it is the overlay strength for the side
        // whose turn it is not.
        InactiveImgsColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        // The banner's label is expected to be the first child of YourTurnImg.
        YourTurnText = yourTurnImg.transform.GetChild(0).GetComponent<Text>();

        // The banner stays hidden until YourTurnSprt shows it.
        yourTurnImg.enabled = false;
        YourTurnText.enabled = false;
    }

    void Update()
    {
        // While faction cards are pending, the text is rebuilt every frame: the pending actions,
        // then a bold header for the first faction card, then that card's actions.
        if (FactionManager.instance.pendingFactionCards.Count > 0)
        {
            debugActions.text = string.Empty;
            // Stored so the other branch has a current count to compare against.
            debugActionsCount = GameManager.instance.pendingActions.Count;

            for (int i = 0; i < debugActionsCount; i++)
            {
                // Each action is prepended, so the list reads in reverse order: actions [A, B]
                // give " > B" above " > A".
                debugActions.text = " > " + GameManager.instance.pendingActions[i] + "\n" + debugActions.text;
            }

            debugActions.text = debugActions.text + "\n<b>--- " + FactionManager.instance.pendingFactionCards[0] + " ---</b>";

            if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
            {
                int debugActionsFactCardCount = FactionManager.instance.pendingFactionCards[0].actions.Count;
                string[] localText = new string[debugActionsFactCardCount];

                for (int i = 0; i < debugActionsFactCardCount; i++)
                {
                    localText[i] = FactionManager.instance.pendingFactionCards[0].actions[i].ToString();
                }

                // Walking backwards lists the card's actions last-to-first, matching the reversed
                // order of the pending actions above.
                for (int i = debugActionsFactCardCount - 1; i > -1; i--)
                {
                    debugActions.text = debugActions.text + "\n" + " >>>>>> " + localText[i];
                }
            }
        }
        else
        {
            // A change in the list's contents that keeps the same count is not redrawn here.
            if (GameManager.instance.pendingActions.Count != debugActionsCount)
            {
                debugActionsCount = GameManager.instance.pendingActions.Count;
                debugActions.text = string.Empty;

                for (int i = 0; i < debugActionsCount; i++)
                {
                    debugActions.text = " > " + GameManager.instance.pendingActions[i] + "\n" + debugActions.text;
                }
            }
        }

        // Turn 1 darkens player 2's portrait toward alpha 0.5 and clears player 1's toward 0. The
        // name brightness is 1 minus the overlay alpha, so alpha 0.5 gives mid-gray text and alpha
        // 0 gives white. With t = 5 * deltaTime (about 0.083 at 60 fps), each frame closes roughly
        // 8% of the remaining gap. Turn values other than 1 or 2 leave the colors as they are.
        if (GameManager.instance.turn == 1)
        {
            float newcolor = Mathf.Lerp(p2Img.color.a, InactiveImgsColor.a, 5f * Time.deltaTime);
            p2Img.color = new Color(0f, 0f, 0f, newcolor);
            p2Name.color = new Color(1f - newcolor, 1f - newcolor, 1f - newcolor, 1f);

            float newcolor2 = Mathf.Lerp(p1Img.color.a, 0f, 5f * Time.deltaTime);
            p1Img.color = new Color(0f, 0f, 0f, newcolor2);
            p1Name.color = new Color(1f - newcolor2, 1f - newcolor2, 1f - newcolor2, 1f);
        }
        else if (GameManager.instance.turn == 2)
        {
            float newcolor = Mathf.Lerp(p1Img.color.a, InactiveImgsColor.a, 5f * Time.deltaTime);
            p1Img.color = new Color(0f, 0f, 0f, newcolor);
            p1Name.color = new Color(1f - newcolor, 1f - newcolor, 1f - newcolor, 1f);

            float newcolor2 = Mathf.Lerp(p2Img.color.a, 0f, 5f * Time.deltaTime);
            p2Img.color = new Color(0f, 0f, 0f, newcolor2);
            p2Name.color = new Color(1f - newcolor2, 1f - newcolor2, 1f - newcolor2, 1f);
        }

		if (selectingCardBackground)
		{
            float newcolor = Mathf.Lerp(selectingCardBackgroundIMG.color.a, 0.8f, 5f * Time.deltaTime);
			selectingCardBackgroundIMG.color = new Color(0f, 0f, 0f, newcolor);
		}
		else
		{
            float newcolor = Mathf.Lerp(selectingCardBackgroundIMG.color.a, 0.0f, 5f * Time.deltaTime);
			selectingCardBackgroundIMG.color = new Color(0f, 0f, 0f, newcolor);
		}
			
        // Both counters are refreshed every frame, so callers never need to trigger them.
        UpdateDiscardCounts();
        UpdateAfterlifeCount();
    }

    /// <summary>
    /// Banner timeline with yourTurnAnimationFrames = 3, counted in fixed steps: sprite 1 at 3,
    /// sprite 2 plus the label at 6, sprites 3, 4 and 5 at 9, 12 and 15; it holds until 90, plays
    /// back 4, 3 and 2 (label hidden) at 90, 93 and 96, shows 1 at 99 and hides at 102. yourTurnSpr
    /// needs at least six entries.
    /// </summary>
    void FixedUpdate()
    {
        //yourturnsprite
        if (enableYourTurnSprite == true)
        {
            // Counting fixed steps rather than rendered frames keeps the banner's timing
            // independent of frame rate.
            yourTurnCounter++;

            if (yourTurnCounter == yourTurnAnimationFrames)
            {
                yourTurnImg.sprite = yourTurnSpr[1];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 2)
            {
                yourTurnImg.sprite = yourTurnSpr[2];
                YourTurnText.enabled = true;
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 3)
            {
                yourTurnImg.sprite = yourTurnSpr[3];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 4)
            {
                yourTurnImg.sprite = yourTurnSpr[4];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 5)
            {
                yourTurnImg.sprite = yourTurnSpr[5];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 30)
            {
                yourTurnImg.sprite = yourTurnSpr[4];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 31)
            {
                yourTurnImg.sprite = yourTurnSpr[3];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 32)
            {
                yourTurnImg.sprite = yourTurnSpr[2];
                YourTurnText.enabled = false;
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 33)
            {
                yourTurnImg.sprite = yourTurnSpr[1];
            }
            else if (yourTurnCounter == yourTurnAnimationFrames * 34)
            {
                enableYourTurnSprite = false;
                yourTurnImg.sprite = yourTurnSpr[0];
                yourTurnImg.enabled = false;
            }
        }

        // Each fixed step moves 15% of the remaining way: toward opaque at full scale when
        // activated, toward transparent at 0.3 scale otherwise. Alpha rising from 0 goes 0.15,
        // then 0.2775, and so on.
        foreach (AnimatedSprite animSpr in animatedSprites)
        {
            if (animSpr.activated)
            {
                Color newcolor = new Color(1f, 1f, 1f, 1f);

                animSpr.rend.color = Color.Lerp(animSpr.rend.color, newcolor, 0.15f);
                animSpr.rend.transform.localScale = Vector3.Lerp(animSpr.rend.transform.localScale, Vector3.one, 0.15f);
            }

            else
            {
                Color newcolor = new Color(1f, 1f, 1f, 0f);

                animSpr.rend.color = Color.Lerp(animSpr.rend.color, newcolor, 0.15f);
                animSpr.rend.transform.localScale = Vector3.Lerp(animSpr.rend.transform.localScale, Vector3.one * 0.3f, 0.15f);
            }
        }
    }

    /// <summary>
    /// Only the first sprite with a matching name is switched; an unknown name changes nothing.
    /// </summary>
    public void SetSpriteEnabled (string _spriteName, bool _enabled)
    {
        for (int i = 0; i < animatedSprites.Length; i++)
        {
            if (animatedSprites[i].name == _spriteName)
            {
                animatedSprites[i].activated = _enabled;
                break;
            }
        }
    }

    /// <summary>
    /// Only the exact strings "Your Turn" and "Opponent Turn" toggle the particles and advance a
    /// round indicator; any other text just shows the banner. Calling this again mid-animation
    /// restarts the timeline from sprite 0.
    /// </summary>
    public void YourTurnSprt(string text)
    {
        if (text == "Your Turn")
        {
            StartTurnParticles();
            selfRoundInd.MoveToNextPoint();
        }
        else if (text == "Opponent Turn")
        {
            StopTurnParticles();
            oppRoundInd.MoveToNextPoint();
        }

        MoWSoundManager.instance.PlayYourTurnSound();

        //start counter and enable data flow in FixedUpdate
        yourTurnCounter = 0;
        enableYourTurnSprite = true;
        YourTurnText.text = text;

        yourTurnImg.sprite = yourTurnSpr[0];

        // Font size steps down with length: "Your Turn" (9 characters) gets 43, "Opponent Turn"
        // (13) gets 35, 17 to 24 characters get 25. Text of 25 or more characters keeps whatever
        // size was set last.
        if (text.Length < 12)
            YourTurnText.fontSize = 43;

        else if (text.Length < 17)
            YourTurnText.fontSize = 35;

        else if (text.Length < 25)
            YourTurnText.fontSize = 25;

        yourTurnImg.enabled = true;
    }

    /// <summary>
    /// The ready flags and the action text are reset on every call. The result string is sent only
    /// on the first call and only by the host, and each GameResults value maps to one string.
    /// </summary>
    public void EndGame()
    {
		//set readystates
		PlayerData.instance.isWaitingForPlayer = false;
		PlayerData.instance.isWaitingForServer = false;

        PlayerData.instance.localPlayer.hasLoaded = false;
        PlayerData.instance.localPlayer.isReady = false;
		
        UpdateActionText(string.Empty);

        if (!endOnce)
        {
            endOnce = true;

			if (GameManager.instance.gameResult == GameManager.GameResults.Victory ||
				GameManager.instance.gameResult == GameManager.GameResults.TimeVictory ||
				GameManager.instance.gameResult == GameManager.GameResults.SurrenderVictory)
            {
                if (PlayerData.instance.isHost)
                {
					if (GameManager.instance.gameResult == GameManager.GameResults.Victory)
                        NetworkManager.instance.EndGame("normalWin");

					else if (GameManager.instance.gameResult == GameManager.GameResults.TimeVictory)
                        NetworkManager.instance.EndGame("timeWin");

					else if (GameManager.instance.gameResult == GameManager.GameResults.SurrenderVictory)
                        NetworkManager.instance.EndGame("surrenderWin");
                }
            }
			else if (GameManager.instance.gameResult == GameManager.GameResults.Defeat ||
					GameManager.instance.gameResult == GameManager.GameResults.TimeDefeat ||
					GameManager.instance.gameResult == GameManager.GameResults.SurrenderDefeat)
            {
                if (PlayerData.instance.isHost)
                {
					if (GameManager.instance.gameResult == GameManager.GameResults.Defeat)
                        NetworkManager.instance.EndGame("normalDefeat");

					else if (GameManager.instance.gameResult == GameManager.GameResults.TimeDefeat)
                        NetworkManager.instance.EndGame("timeDefeat");

					else if (GameManager.instance.gameResult == GameManager.GameResults.SurrenderDefeat)
                        NetworkManager.instance.EndGame("surrenderDefeat");
                }
            }
            else if (GameManager.instance.gameResult == GameManager.GameResults.Draw)
            {
                if (PlayerData.instance.isHost)
                {
                    NetworkManager.instance.EndGame("tie");
                }
            }
        }
    }

    /// <summary>
    /// newRound is 1-based: round 3 lights roundTexts[2] white after everything is grayed. Rounds
    /// of 9 or more leave every label gray, and values below 1, or past the array's length, throw
    /// an index exception.
    /// </summary>
    public void UpdateRoundUI(int newRound)
    {
        Color colorGray = new Color(0.28f, 0.28f, 0.28f);

        for (int i = 0; i < roundTexts.Length; i++)
        {
            roundTexts[i].color = colorGray;
        }

        if (newRound < 9)
        {
            roundTexts[newRound - 1].color = new Color(1f, 1f, 1f);
        }
    }

    public void UpdateScoreUI(int score1, int score2)
    {
        alphaScore.text = score1.ToString();
        razorScore.text = score2.ToString();
    }

    public void CreateNextMovementUI(CardColors color, int movements)
    {
        txtAction.text = "Make your moves";

        // The badge is created as a child of NextMoves at that object's position;
        // AlignNextMovementUI then gives it its slot.
        GameObject go = Instantiate(nextMovesItem, new Vector3(nextMoves.transform.position.x, nextMoves.transform.position.y, nextMoves.transform.position.z), Quaternion.identity, nextMoves.transform);
        NextMovement next = go.GetComponent<NextMovement>();
        // Inserting at Count appends, so the newest badge goes to the back of the queue.
        nextMovesItemArray.Insert(nextMovesItemArray.Count, next);
        next.UpdateInfo(color, movements);
        AlignNextMovementUI();
    }

    /// <summary>
    /// Removes the front badge (index 0), not the newest one, and throws if the queue is empty. The
    /// removed badge is set to state 3 instead of being destroyed here.
    /// </summary>
    public void RemoveLastMovementUI()
    {
        NextMovement next = nextMovesItemArray[0];
        nextMovesItemArray.Remove(next);
        next.state = 3;

        AlignNextMovementUI();

        if (nextMovesItemArray.Count == 0)
        {
            txtAction.text = string.Empty;
        }
    }

    public void ChangeRemainingMovements(int _value)
    {
        if (nextMovesItemArray.Count > 0)
        {
            // The remaining count lives only in the badge's text, so that text must always parse
            // as an integer or int.Parse throws.
            int currentMoves = int.Parse(nextMovesItemArray[0].txtMovements.text);

            currentMoves += _value;
            nextMovesItemArray[0].txtMovements.text = currentMoves.ToString();

            // Only an exact 0 removes the badge: "1" with _value -2 gives -1, and the badge stays.
            if (currentMoves == 0)
            {
                RemoveLastMovementUI();
            }
        }
    }

    /// <summary>
    /// Gives badge offsets for queues of one to three: the front badge gets state 1 and the rest
    /// state 2. With 0 or 4 or more badges nothing is repositioned.
    /// </summary>
    public void AlignNextMovementUI()
    {
        switch (nextMovesItemArray.Count)
        {
            case 1:
                nextMovesItemArray[0].position = 0.0f;
                nextMovesItemArray[0].state = 1;
                break;

            case 2:
                nextMovesItemArray[0].position = 50f;
                nextMovesItemArray[0].state = 1;
                nextMovesItemArray[1].position = -50f;
                nextMovesItemArray[1].state = 2;
                break;

            case 3:
                nextMovesItemArray[0].position = 95f;
                nextMovesItemArray[0].state = 1;
                nextMovesItemArray[1].position = 0.0f;
                nextMovesItemArray[1].state = 2;
                nextMovesItemArray[2].position = -85f;
                nextMovesItemArray[2].state = 2;
                break;
        }
    }

    /// <summary>
    /// This overload also resets the color to white, so color from an earlier call does not carry
    /// over.
    /// </summary>
    public void UpdateActionText(string _newText)
    {
        txtAction.color = new Color(1f, 1f, 1f);
        txtAction.text = _newText;
    }

    public void UpdateActionText(string _newText, Color _color)
    {
        txtAction.color = _color;
        txtAction.text = _newText;
    }

    public void ColorizeUI(int oppFaction)
    {
        // The local faction enum is cast to int so it can index factionColors and tabletops;
        // oppFaction indexes the same arrays.
        int localFaction = (int)PlayerData.instance.selectedDeck.factions;

        //discard icons
        discardBubbleOwn.color = PlayerData.instance.factionColors[localFaction];
        discardBubbleOpp.color = PlayerData.instance.factionColors[oppFaction];
        
        //scoreboards
        RandomBoard.instance.p1ScoreFront.mainTexture = RandomBoard.instance.tabletops[localFaction].ScoreFront.texture;
        RandomBoard.instance.p1ScoreBack.mainTexture = RandomBoard.instance.tabletops[localFaction].ScoreBack.texture;
        RandomBoard.instance.p2ScoreFront.mainTexture = RandomBoard.instance.tabletops[oppFaction].ScoreFront.texture;
        RandomBoard.instance.p2ScoreBack.mainTexture = RandomBoard.instance.tabletops[oppFaction].ScoreBack.texture;

        //turnorderpicker
        TurnOrderPicker.instance.Colorize(oppFaction);

        //your turn particles
        var localMainMod = yourTurnParticles.main;
        // The faction color replaces the particle start color but keeps its original alpha.
        Color newColor = PlayerData.instance.factionColors[localFaction];
        newColor.a = localMainMod.startColor.color.a;
        localMainMod.startColor = newColor;

        float aspect = Camera.main.aspect;

        // Aspect below 1.4 keeps the particle scale, 1.4 to 1.8 (16:9 is about 1.78) scales it by
        // 0.7, and wider screens scale it by 0.4. The current scale is multiplied, so each further
        // call shrinks it again.
        if (aspect < 1.4f)
        {
            //leave default
        }
        else if (aspect <= 1.8f)
        {
            yourTurnParticles.transform.localScale = 0.7f * yourTurnParticles.transform.localScale;
        }
        else
        {
            yourTurnParticles.transform.localScale = 0.4f * yourTurnParticles.transform.localScale;
        }

        selfRoundInd.GetComponent<Image>().color = PlayerData.instance.factionColors[localFaction];
        oppRoundInd.GetComponent<Image>().color = PlayerData.instance.factionColors[oppFaction];

        // These two objects are also found by name and must exist when this runs.
        GameObject.Find("p1factioncount_Circle").GetComponent<Image>().color = PlayerData.instance.factionColors[localFaction];
        GameObject.Find("p2factioncount_Circle").GetComponent<Image>().color = PlayerData.instance.factionColors[oppFaction];
    }

    public void UpdateDiscardCounts()
    {
        discardCountOwn.text = FactionManager.instance.p1Discard.Count.ToString();
        discardCountOpp.text = FactionManager.instance.p2Discard.Count.ToString();
    }

    public void UpdateAfterlifeCount()
    {
        afterlifeCount.text = CardManager.instance.afterlifeCards.Count.ToString();
    }

    public void StartTurnParticles()
    {
        yourTurnParticles.Play();
        // The particle system must have at least one sub-emitter, at index 0, which is started and
        // stopped together with it.
        yourTurnParticles.subEmitters.GetSubEmitterSystem(0).Play();
    }

    public void StopTurnParticles()
    {
        yourTurnParticles.Stop();
        yourTurnParticles.subEmitters.GetSubEmitterSystem(0).Stop();
    }

    /// <summary>
    /// Inspector entry tying a name to a renderer. Because this is a struct, SetSpriteEnabled
    /// writes activated through the array index so the change sticks, while FixedUpdate's foreach
    /// only reads it and changes the renderer it points to.
    /// </summary>
    [System.Serializable]
    public struct AnimatedSprite
    {
        public string name;
        public SpriteRenderer rend;
        public bool activated;
    }
}
