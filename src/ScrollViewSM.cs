/*
 * Slides a card-display panel between a closed and an open anchored position, and fills it with
 * community cards while it is shown. Callers only set request flags, through OpenCardShower and
 * CloseCardShower. Update consumes those flags one state per frame, in the cycle closed, loading,
 * opening, open, closing, unloading, closed. Loading builds the card slots and shows the viewport
 * before the slide begins, and unloading hides the slots only after the panel is back in place.
 * The screen is darkened as opening starts and cleared as closing starts, and the inherited isOpen
 * flag changes at the same two moments.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class ScrollViewSM : MoWGenericMenu
{
    /// <summary>
    /// Multiplied by Time.deltaTime, this gives the fraction of the remaining distance covered each
    /// frame. At 60 frames per second that is about 0.094, so a 500-unit slide reaches the 5-unit
    /// snap distance after roughly 47 frames.
    /// </summary>
    public static readonly float speed = 5.65f;
    public static readonly float stateChangeDiff = 5f;

    public static ScrollViewSM instance;

    public MenuStates state;

    RectTransform rect;

    public CanvasCommCardDesigner[] cardShows;
    [Space(10)]
    [Header("Positions")]
    public Vector2 closedPosition;
    public Vector2 openPosition;
    [Space(10)]
    bool open = false;
    [Space(10)]
    bool close = false;

    GameObject viewport;

    List<CommunityCard> cardsToLoad;

    void Start()
    {
        instance = this;

        rect = GetComponent<RectTransform>();

        // The position the panel has at start replaces any inspector value, so its scene layout
        // position is its closed position.
        closedPosition = rect.anchoredPosition;

        viewport = transform.GetChild(0).gameObject;
        viewport.SetActive(false);

        cardsToLoad = new List<CommunityCard>();
    }

    void Update ()
    {
        switch (state)
        {
            // Menu is closed
            case MenuStates.closed:

                if(viewport.activeSelf)
                {
                    viewport.SetActive(false);
                }

                rect.anchoredPosition = closedPosition;

                // The open request is consumed only here, so a request made while the panel is
                // elsewhere in the cycle waits and reopens the panel once it is closed again.
                if (open)
                {
                    state = MenuStates.loading;
                    open = false;

                    MenuManager.instance.DarkenScreen();

                    isOpen = true;
                }
                break;
            // Load the current community cards in the game
            case MenuStates.loading:
                if (!viewport.activeSelf)
                {
                    viewport.SetActive(true);
                }

                // This state lasts exactly one frame, so the slots are built before they move into
                // view.
                LoadCards(cardsToLoad);

                state = MenuStates.opening;
                break;
            // Move the menu towards open position smoothly
            case MenuStates.opening:
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, openPosition, speed * Time.deltaTime);

                // Lerp only approaches the target and never reaches it, so the state changes once
                // the panel is within stateChangeDiff units; the open state then snaps it into
                // place.
                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, openPosition)) < stateChangeDiff)
                {
                    state = MenuStates.open;
                }
                break;
            // Menu is open
            case MenuStates.open:
                rect.anchoredPosition = openPosition;

                // A close requested during loading or opening waits here until the panel is fully
                // open.
                if (close)
                {
                    state = MenuStates.closing;
                    close = false;

                    isOpen = false;
                    // Screen to normal color
                    MenuManager.instance.ClearScreen();
                }
                break;
            // Move the menu towards closed position smoothly
            case MenuStates.closing:
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, closedPosition, speed * Time.deltaTime);

                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, closedPosition)) < stateChangeDiff)
                {
                    state = MenuStates.unloading;
                }
                break;
            // Unload the community cards in the built cards
            case MenuStates.unloading:
                ClearCards();
                
                state = MenuStates.closed;
                break;
            default:
                break;
        }
    }

    void LoadCards(List<CommunityCard> _cardsToLoad)
    {
        // Each slot with a matching card is shown and built with the "Select" label, and the rest
        // are hidden. For example, 3 cards and 5 slots show slots 0 to 2 and hide 3 and 4. Cards
        // beyond the slot count are not displayed.
        for (int i = 0; i < cardShows.Length; i++)
        {
            // We add cards until there is no cards left or we return a null
            if (i < _cardsToLoad.Count)
            {
                cardShows[i].gameObject.SetActive(true);
                cardShows[i].BuildCard(_cardsToLoad[i], true, "Select");
            }
            // Else we clear the last card
            else
            {
                cardShows[i].gameObject.SetActive(false);
            }
        }
    }

    void ClearCards()
    {
        for (int i = 0; i < cardShows.Length; i++)
        {
            cardShows[i].gameObject.SetActive(false);
        }
    }

    public void OpenCardShower(List<CommunityCard> cardsToShow)
    {
        // Copies the list, so later changes to the caller's list do not alter what the next
        // loading step builds.
        cardsToLoad = new List<CommunityCard>(cardsToShow);
        
        open = true;
    }

    public void CloseCardShower()
    {
        // Requests in the closed, closing or unloading states are dropped, so a stale close flag
        // cannot shut the panel right after its next opening.
        if(state == MenuStates.open || state == MenuStates.opening || state == MenuStates.loading)
        {
            close = true;
        }
    }
}
