/*
 * Slides a card panel between a resting position and an open position to show one player's hand,
 * discard pile or round-effect cards in a fixed row of slots, and reports which card a slot's
 * button picked. The Open methods fill the slots at once and raise the open flag, and also the
 * close flag if the panel is already up. Update runs a four-state machine that consumes these
 * flags and lerps the panel between the two positions. cardIDs maps each slot to the card shown
 * there, and PressedCardButton reads it to pass the chosen ID to a pending SelectFromHand action.
 * Start must run before any Open call, since it builds the slot arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FactionCardScrollView : MoWGenericMenu
{
    /// <summary>
    /// Lerp factor per second; at 60 fps each frame covers 8/60, about 13%, of the remaining
    /// distance to the target.
    /// </summary>
    public static readonly float speed = 8f;
    /// <summary>
    /// Distance below which a sliding panel counts as arrived and its state advances; it is needed
    /// because the lerp only ever approaches the target.
    /// </summary>
    public static readonly float stateChangeDiff = 0.1f;

    /// <summary>
    /// Records which source filled the slots; names ending in 1 are the local player's, names
    /// ending in 2 the other player's. PressedCardButton acts only in the two hand modes.
    /// </summary>
    public enum Showing {hand1, hand2, discard1, discard2, roundEffects1, roundEffects2 }
    public Showing showing;

    public static FactionCardScrollView instance;
    public MenuStates state;
    private RectTransform rect;

    [Space(10)]
    [Header("Positions")]
    public Vector2 closedPosition;
    public Vector2 openPosition;

    [Space(10)]
    [Header("Components")]
    public GameObject closeButton;

    /// <summary>
    /// Request flags set by the public methods and cleared by OpenMenu and CloseMenu when Update
    /// acts on them.
    /// </summary>
    bool open = false;
    bool close = false;
    bool action = false;
    private GameObject viewport;
    [NotReorderable]
    public CanvasFactionCard[] cards;
    private Image[] cardImages;

    private Text[] buttonTexts;
    private Image[] visibleIcons;
    private GameObject[] buttons;

    /// <summary>
    /// ID of the card in each slot, empty for an unused slot; indexed the same way as cards.
    /// </summary>
    private string[] cardIDs;

    public Sprite visibleEye;
    public Sprite notVisibleEye;
    public HideableCanvas reopenButton;

    private void Start()
    {
        cardIDs = new string[cards.Length];
        instance = this;
        rect = GetComponent<RectTransform>();

        // The closed position is wherever the panel sits when the scene starts, replacing any
        // inspector value.
        closedPosition = rect.anchoredPosition;
        // Keeps the inspector's open y but takes the closed x, so the panel moves only vertically.
        openPosition = new Vector2(closedPosition.x , openPosition.y);

        // The first child is used as the viewport; it stays hidden while the panel is closed.
        viewport = transform.GetChild(0).gameObject;
        viewport.SetActive(false);
        buttonTexts = new Text[cards.Length];
        visibleIcons = new Image[cards.Length];
        buttons = new GameObject[cards.Length];
        cardImages = new Image[cards.Length];
        // Caches each card's parts in parallel arrays, so index i in every array refers to
        // cards[i].
        for(int i = 0; i < cards.Length; i++)
        {
            buttons[i] = cards[i].button;
            buttonTexts[i] = cards[i].buttonText;
            visibleIcons[i] = cards[i].visibleSprite;
            cardImages[i] = cards[i].sprite;
        }
    }

    void Update()
    {
        // closed and open pin the panel to their position each frame and check for a pending
        // request; opening and closing move it step by step and switch state on arrival.
        switch (state)
        {
            case MenuStates.closed:

                if (viewport.activeSelf)
                    viewport.SetActive(false);

                rect.anchoredPosition = closedPosition;

                if (open)
                OpenMenu();
                break;

            case MenuStates.opening:

                // With t = speed * deltaTime the panel covers a fraction of the remaining gap each
                // frame, so it slows near the end and only the stateChangeDiff test finishes the
                // slide.
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, openPosition, speed * Time.deltaTime);

                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, openPosition)) < stateChangeDiff)
                    state = MenuStates.open;
                break;

            case MenuStates.open:

                rect.anchoredPosition = openPosition;

                if (close)
                CloseMenu();
                break;

            case MenuStates.closing:

                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, closedPosition, speed * Time.deltaTime);

                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, closedPosition)) < stateChangeDiff)
                    state = MenuStates.closed;
                break;
        }
    }

    [ContextMenu("Open Menu")]
    private void OpenMenu() 
    {
        // The viewport is shown before the slide starts, so the cards are visible during the
        // opening motion.
        viewport.SetActive(true);
        state = MenuStates.opening;
        open = false;
        // Paired with ClearScreen in CloseMenu.
        MenuManager.instance.DarkenScreen();
        isOpen = true;
    }

    private void CloseMenu() 
    {
        state = MenuStates.closing;
        close = false;
        isOpen = false;
        MenuManager.instance.ClearScreen();
        MoWSoundManager.instance.PlayMenuSound();
    }

    /// <summary>
    /// This function opens the faction card scroll view and shows the IDsOfPickableCards as selectable cards.
    /// The card will have a button shown or not depending on variable buttonActive as well as a buttontext.
    /// </summary>
    public void OpenHand(string handOwnerPlayerName, List<string> IDsOfPickableCards ,bool buttonActive = false, string buttonText = "SELECT")
    {
       
        // If the panel is already opening or open, both flags end up set: Update first closes it,
        // then the closed state sees open and slides it back in, already showing the new contents.
        if (state == MenuStates.opening || state == MenuStates.open)
            close = true;

        open = true; 

        // A name other than the local player's selects the second player's hand.
        if (handOwnerPlayerName != PlayerData.instance.localPlayer.playerName)
        {
            showing = Showing.hand2;
            for (int i = 0; i < cards.Length; i++)
            {
                // Only the first cards.Length IDs are shown; slots past the end of the list are
                // hidden and their ID cleared.
                if(i< IDsOfPickableCards.Count)
                {
                    FactionCard card = null;
                    // Precondition: every ID must be in P2Hand, or card stays null and the cardID
                    // read below throws. With duplicate IDs the last match is used.
                    foreach (FactionCard fc in FactionManager.instance.P2Hand)
                        if (fc.cardID == IDsOfPickableCards[i])
                        {
                            card = fc;
                            Debug.Log("On number " + i + " show the card: " + fc.cardName);
                        } 

                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);

                    cardImages[i].sprite = card.rend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(false);

                    // When buttonActive is false the slot button is not switched off here, so it
                    // keeps its previous state.
                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }
           
        }
        else //THIS PLAYER IS THE ONE WHO BROUGHT THE OPEN HAND METHOD
        {
            showing = Showing.hand1;
            // cardImages has the same length as cards, since both are sized in Start.
            for (int i = 0; i < cardImages.Length; i++)
            {
                if (i < IDsOfPickableCards.Count)
                {
                    FactionCard card = null;
                    foreach (FactionCard fc in FactionManager.instance.P1Hand)
                        if (fc.cardID == IDsOfPickableCards[i])
                            card = fc;

                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);


                    cardImages[i].sprite = card.rend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(false);

                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void OpenDiscard(string discardOwnerName, bool buttonActive = false, string buttonText = "")
    {

        if (state == MenuStates.opening || state == MenuStates.open)
            close = true;

        open = true;
        // A name other than the local player's shows the second player's discard pile, in list
        // order.
        if (discardOwnerName != PlayerData.instance.localPlayer.playerName)
        {
            showing = Showing.discard2;
            for (int i = 0; i < cardImages.Length; i++)
            {
                if (i < FactionManager.instance.p2Discard.Count)
                {
                    FactionCard card = FactionManager.instance.p2Discard[i];
                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);


                    cardImages[i].sprite = card.rend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(false);

                    // Unlike OpenHand, the button is explicitly hidden when buttonActive is false.
                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                    else
                    {
                        buttons[i].SetActive(false);
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }

        }
        else //THIS PLAYER IS THE ONE WHO BROUGHT THE OPEN HAND METHOD
        {
            showing = Showing.discard1;
            for (int i = 0; i < cardImages.Length; i++)
            {
                if (i < FactionManager.instance.p1Discard.Count)
                {
                    FactionCard card = FactionManager.instance.p1Discard[i];
                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);


                    cardImages[i].sprite = card.rend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(false);

                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                    else
                    {
                        buttons[i].SetActive(false);
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Opens the scrollview and places the cards from a the play area
    /// </summary>
    public void OpenRoundEffects(string roundEffectsOwnerName, bool buttonActive = false, string buttonText = "SELECT")
    {        
        if (state == MenuStates.opening || state == MenuStates.open)
            close = true;

        open = true;
        // The test is reversed from the other Open methods: here a matching name selects the local
        // player's effects.
        if (roundEffectsOwnerName == PlayerData.instance.localPlayer.playerName)
        {
            showing = Showing.roundEffects1;
            for (int i = 0; i < cardImages.Length; i++)
            {
                if (i < RoundEffectManager.instance.roundEffects1.Count)
                {
                    RoundEffectCard card = RoundEffectManager.instance.roundEffects1[i];
                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);


                    cardImages[i].sprite = card.rend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(true);
                    // The local player's own cards always show their front, and the eye icon tells
                    // whether the card is face up (displayFace front) or not.
                    visibleIcons[i].sprite = (card.displayFace == DisplayFace.front) ? visibleEye : notVisibleEye;

                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                    else
                    {
                        buttons[i].SetActive(false);
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }

        }
        else
        {
            showing = Showing.roundEffects2;
            for (int i = 0; i < cardImages.Length; i++)
            {
                if (i < RoundEffectManager.instance.roundEffects2.Count)
                {
                    RoundEffectCard card = RoundEffectManager.instance.roundEffects2[i];
                    cardIDs[i] = card.cardID;
                    cards[i].gameObject.SetActive(true);

                    // The other player's cards show their back sprite unless face up, and get no
                    // eye icon.
                    cardImages[i].sprite = (card.displayFace == DisplayFace.front) ? card.rend.sprite : card.backRend.sprite;
                    cardImages[i].preserveAspect = true;
                    visibleIcons[i].gameObject.SetActive(false);


                    if (buttonActive)
                    {
                        buttons[i].SetActive(true);
                        buttonTexts[i].text = buttonText;
                    }
                    else
                    {
                        buttons[i].SetActive(false);
                    }
                }
                else //NO CARD
                {
                    cardIDs[i] = string.Empty;
                    cards[i].gameObject.SetActive(false);
                }
            }
        }
        
    }
    /// <summary>
    /// Reopens the menu over the same list of cards with the same properties
    /// </summary>
    public void Reopen() 
    {
        // Only sets the flag and refills nothing, so the slots keep what the last Open call put
        // there. From closing, the request waits until the panel reaches closed, then slides it
        // back up.
        if (state == MenuStates.closing || state == MenuStates.closed)
            open = true;      
    }

    public void Close() 
    {
        // From opening, the request waits until the panel is fully open and then starts closing.
        if (state == MenuStates.open || state == MenuStates.opening)
            close = true;
    }

    public void PressedCardButton(GameObject pressedButtonCard)
    {
        //Which card was chosen
        int indx = -1;
        // Finds the slot whose image object is the pressed one; if none matches, indx stays -1.
        for (int i = 0; i < cardImages.Length; i++)
            if(cardImages[i].gameObject == pressedButtonCard)
            {
                indx = i;
                break;
            }

        // Precondition: at least one pending faction card with at least one action; only the first
        // action of the first card is considered.
        MoWAction action = FactionManager.instance.pendingFactionCards[0].actions[0];

        if(showing == Showing.hand1 || showing == Showing.hand2)
        {
            // Exact type check, so a subclass of SelectFromHand does not match.
            if (action.GetType() == typeof(SelectFromHand))
            {
                ((SelectFromHand)action).SelectCard(cardIDs[indx]);
            }
        }
        // Runs on every press, whatever the mode or action.
        reopenButton.Show = false;
    }
}
