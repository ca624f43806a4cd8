/*
 * Runs an animated window that asks the player whether they or the opponent goes first. A state
 * machine in FixedUpdate steps the frame-by-frame open and close animations. The same method fades
 * in the names, pulses the glow and plays the faction icons while the window is open. Update
 * handles the keyboard shortcut and a countdown that picks at random when it runs out. Colorize
 * must run before the window opens, because it sets the icon animations that FixedUpdate reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnOrderPicker : MoWGenericMenu
{
    /// <summary>
    /// Starts at the enum's default value. OpenWindow only acts when this is closed.
    /// </summary>
    private MenuStates state;
    private Image image;
    public static TurnOrderPicker instance;

    //Animation Variables
    [Header("Parameters")]
    [NotReorderable]
    public FrameAnimation[] animations;
    public Sprite[] glowSprites;
    public FrameAnimation[] iconAnimations;
    /// <summary>
    /// Set by Colorize. Both icons are stepped with one shared frame counter.
    /// </summary>
    private FrameAnimation iconAnimation1;
    private FrameAnimation iconAnimation2;
    /// <summary>
    /// Counts 2, 1, 0 between frames, so each animation frame lasts three fixed steps.
    /// </summary>
    private int animationTimer = 2;
    private int iconAnimationTimer = 2;

    [Header("Components")]
    public Image glowImage1;
    public Image glowImage2;
    public Text p1NameText;
    public Text p2NameText;
    public Button button1;
    public Button button2;
    public Image iconImage1;
    public Image iconImage2;

    private FrameAnimation currentAnimation;
    /// <summary>
    /// Counts frames shown. 0 means no sprite, and n shows frames[n - 1].
    /// </summary>
    private int currentFrame;
    /// <summary>
    /// Direction of the glow pulse, flipped at the 0.35 and 0.65 alpha thresholds.
    /// </summary>
    private bool gettingBigger;
    private int currentIconFrame;

    //Timer Variables
    public RectTransform timerBar;
    /// <summary>
    /// Time.time when the window last opened. It is the base of the countdown in Update.
    /// </summary>
    private float timerStart;

	/// <summary>
	/// Hides the panel, both buttons and the fading elements, so the first FixedUpdate starts from
	/// a blank window.
	/// </summary>
	private void Start ()
	{
        image = GetComponent<Image>();
        image.sprite = null;
        image.color = new Color(0, 0, 0, 0);
        instance = this;
        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);
        Color c = new Color(1F, 1F, 1F, 0);
        glowImage1.color = c;
        glowImage2.color = c;
        p1NameText.color = c;
        p2NameText.color = c;
        iconImage1.color = c;
        currentAnimation = animations[0];
    }

    /// <summary>
    /// Works on fixed steps, so the animation speed is tied to the physics rate and not to the
    /// frame rate.
    /// </summary>
    void FixedUpdate()
    {
        switch (state)
        {
            case MenuStates.closed:
                isOpen = false;
                animationTimer = 2;
                currentFrame = 0;
                break;

            case MenuStates.opening:
                isOpen = false;
                // Opening takes frames.Length + 1 advances of three steps each. The last advance,
                // made when currentFrame already equals frames.Length, switches to open.
                if (animationTimer > 0)
                {
                    animationTimer--;
                }
                else
                {
                    animationTimer = 2;
                    // For a 4-frame animation, currentFrame goes 1, 2, 3, 4, and the fifth advance
                    // sets the state to open.
                    if (currentFrame < currentAnimation.frames.Length)
                    {
                        currentFrame++;
                    }
                    else
                    {
                        state = MenuStates.open;
                    }
                }
                break;

            case MenuStates.open:
                isOpen = true;
                animationTimer = 2;
                // Keeps the last frame shown, so a later closing animation plays back from the
                // end.
                currentFrame = currentAnimation.frames.Length;
                break;

            case MenuStates.closing:
                isOpen = false;
                if (animationTimer > 0)
                {
                    animationTimer--;
                }
                else
                {
                    animationTimer = 2;
                    // Closing mirrors opening. The frame steps down to 0, and one more advance
                    // sets the state to closed.
                    if (currentFrame > 0)
                    {
                        currentFrame--;
                    }
                    else
                    {
                        state = MenuStates.closed;
                    }
                }
                break;
        }

        if (currentFrame == 0)
        {
            image.sprite = null;
            image.color = new Color(0, 0, 0, 0);
        }
        else
        {
            image.sprite = currentAnimation.frames[currentFrame - 1];
            image.color = new Color(1, 1, 1, 1);
        }

        if (isOpen)
        {
            // The buttons are only usable while the state is open, so a pick can't happen during
            // an animation.
            if (!button1.gameObject.activeSelf || !button2.gameObject.activeSelf)
            {
                button1.gameObject.SetActive(true);
                button2.gameObject.SetActive(true);
            }

            // Eases both name alphas 10% of the way toward 1 each step. It stops once both are at
            // least 0.98, so they never quite reach 1.
            if (p1NameText.color.a < 0.98 || p2NameText.color.a < 0.98)
            {
                float a = Mathf.Lerp(p1NameText.color.a, 1.0F, 0.1F);
                p1NameText.color = new Color(1, 1, 1, a);
                p2NameText.color = new Color(1, 1, 1, a);
            }

            // The gap between the two thresholds keeps the direction from flipping every step. The
            // glow swings between about 0.35 and 0.65 alpha.
            if (glowImage2.color.a < 0.35)
            {
                gettingBigger = true;
            }
            else if (glowImage2.color.a > 0.65)
            {
                gettingBigger = false;
            }

            if (gettingBigger)
            {
                // Both glows copy glowImage2's alpha, so they pulse in step.
                float a = Mathf.Lerp(glowImage2.color.a, 1.0F, 0.02F);
                glowImage1.color = new Color(1, 1, 1, a);
                glowImage2.color = new Color(1, 1, 1, a);
            }
            else
            {
                float a = Mathf.Lerp(glowImage2.color.a, 0.0F, 0.02F);
                glowImage1.color = new Color(1, 1, 1, a);
                glowImage2.color = new Color(1, 1, 1, a);
            }

            // Plays the icon animation forward once and then holds the last frame. iconAnimation2
            // is indexed with the same counter, so it needs at least as many frames as
            // iconAnimation1.
            if (currentIconFrame < iconAnimation1.frames.Length)
            {
                if (iconAnimationTimer > 0)
                {
                    iconAnimationTimer--;
                }
                else
                {
                    iconAnimationTimer = 2;
                    currentIconFrame++;
                }
            }

        }
        else
        {
            if (button1.gameObject.activeSelf || button2.gameObject.activeSelf)
            {
                button1.gameObject.SetActive(false);
                button2.gameObject.SetActive(false);
            }

            // When the window is not open, names and glows fade toward 0 at 10% per step, and the
            // icon animation runs backward.
            float a = Mathf.Lerp(p1NameText.color.a, 0.0F, 0.1F);
            p1NameText.color = new Color(1, 1, 1, a);
            p2NameText.color = new Color(1, 1, 1, a);

            a = Mathf.Lerp(glowImage1.color.a, 0.0F, 0.1F);
            glowImage1.color = new Color(1, 1, 1, a);
            glowImage2.color = new Color(1, 1, 1, a);

            if (currentIconFrame > 0)
            {
                if (iconAnimationTimer > 0)
                {
                    iconAnimationTimer--;
                }
                else
                {
                    iconAnimationTimer = 2;
                    currentIconFrame--;
                }
            }
        }

        if (currentIconFrame == 0)
        {
            iconImage1.color = new Color(1, 1, 1, 0);
            iconImage2.color = new Color(1, 1, 1, 0);
        }
        else
        {
            iconImage1.color = new Color(1, 1, 1, 1);
            iconImage2.color = new Color(1, 1, 1, 1);
            iconImage1.sprite = iconAnimation1.frames[currentIconFrame - 1];
            iconImage2.sprite = iconAnimation2.frames[currentIconFrame - 1];
        }

    }

    /// <summary>
    /// The countdown only runs against a human opponent. Against the AI the bar is kept at zero and
    /// no automatic pick is made.
    /// </summary>
    void Update()
    {
        if (state == MenuStates.open)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                PickSelf();
            }

            if (PlayerData.instance.oponentPlayer.isAI == true)
            {
                timerBar.localScale = new Vector3(0, timerBar.localScale.y, timerBar.localScale.z);
            }
            else
            {
                float time = Time.time - timerStart;
                // The bar stays full for the first second, then shrinks over 30 seconds. At 16 s,
                // change is 15 and the scale is 0.5. At 0.5 s, change is 30.5, which is clamped to
                // 1.
                float change = 31 - time;
                float amount = Mathf.Clamp01(change / 30.0f);
                timerBar.localScale = new Vector3(amount, timerBar.localScale.y, timerBar.localScale.z);

                // When the time runs out, the turn order is picked with equal odds. The pick moves
                // the state to closing, so this fires once.
                if (change <= 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        PickSelf();
                    }
                    else
                    {
                        PickOpponent();
                    }
                }
            }
            
        }
        else if (state == MenuStates.closed)
        {
            timerBar.localScale = new Vector3(0, timerBar.localScale.y, timerBar.localScale.z);
        }
    }

    /// <summary>
    /// The state check ignores clicks and the A key unless the window is fully open. Each pick
    /// reports to GameManager once and then starts closing.
    /// </summary>
    public void PickSelf()
    {
        if (state == MenuStates.open)
        {
            if (!PlayerData.instance.sfxMute)
            {
                MoWSoundManager.instance.PlayMenuSound();
            }
            GameManager.instance.PickTurnOrder(false);
            state = MenuStates.closing;
        }
    }

    public void PickOpponent()
    {
        if (state == MenuStates.open)
        {
            if (!PlayerData.instance.sfxMute)
            {
                MoWSoundManager.instance.PlayMenuSound();
                MoWSoundManager.instance.PlayYourTurnSound();
            }
            // PickOpponent passes true to PickTurnOrder and PickSelf passes false.
            GameManager.instance.PickTurnOrder(true);
            state = MenuStates.closing;
        }
    }

    public void OpenWindow()
    {
        if (state == MenuStates.closed)
        {
            if (!PlayerData.instance.sfxMute)
            {
                MoWSoundManager.instance.PlayYourTurnSound();
            }
            state = MenuStates.opening;
            // Resets the countdown base at the moment opening starts, so the opening animation
            // uses up part of the 31 seconds.
            timerStart = Time.time;
        }
    }

    /// <summary>
    /// The player's deck faction and oppFaction are used as indexes into factionColors,
    /// iconAnimations and glowSprites. All three must be in the same faction order as that enum.
    /// </summary>
    public void Colorize(int oppFaction)
    {
        int mainFaction = (int)PlayerData.instance.selectedDeck.factions;
        Coffee.UIExtensions.UIGradient g = GetComponent<Coffee.UIExtensions.UIGradient>();
        g.color1 = PlayerData.instance.factionColors[mainFaction];
        g.color2 = PlayerData.instance.factionColors[oppFaction];
        iconAnimation1 = iconAnimations[mainFaction];
        iconAnimation2 = iconAnimations[oppFaction];
        glowImage1.sprite = glowSprites[mainFaction];
        glowImage2.sprite = glowSprites[oppFaction];
        p1NameText.text = PlayerData.instance.localPlayer.playerName;
        p2NameText.text = PlayerData.instance.oponentPlayer.playerName;
    }
}
