/*
 * Slides a skip button in and out from the side. When pressed, it skips the current game action if
 * that action allows skipping. OpenButton and CloseButton set request flags, and Update turns them
 * into opening or closing slides that snap at the end. SkipAction always requests the slide out.
 * Only a skippable action is removed, and card highlights, selection states and the first pending
 * faction card's skip flag are then reset to match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipButton : MoWGenericMenu
{
    public static readonly float speed = 5.65f;
    public static readonly float stateChangeDiff = 5f;

    public static SkipButton instance;
    public MenuStates state;

    RectTransform rect;

    [Space(10)]
    [Header("Positions")]
    public Vector2 closedPosition;
    public Vector2 openPosition;

    bool open = false;
    bool close = false;
    bool action = false;

    void Start()
    {
        instance = this;
        rect = GetComponent<RectTransform>();

        // The layout position becomes the open position. The closed position keeps its inspector x
        // but copies this y, so the slide is purely horizontal, and the button starts hidden.
        openPosition = rect.anchoredPosition;

        closedPosition = new Vector2(closedPosition.x, openPosition.y);
        rect.anchoredPosition = closedPosition;
    }

    void Update()
    {
        switch (state)
        {
            case MenuStates.closed:
                rect.anchoredPosition = closedPosition;

                // A request made while sliding is kept until this state is reached.
                if (open)
                {
                    OpenMenu();
                }

                break;
            case MenuStates.opening:
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, openPosition, speed * Time.deltaTime);

                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, openPosition)) < stateChangeDiff)
                {
                    state = MenuStates.open;
                }

                break;
            case MenuStates.open:
                rect.anchoredPosition = openPosition;

                if (close)
                {
                    CloseMenu();
                }

                break;
            case MenuStates.closing:
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, closedPosition, speed * Time.deltaTime);

                if (Mathf.Abs(Vector2.Distance(rect.anchoredPosition, closedPosition)) < stateChangeDiff)
                {
                    state = MenuStates.closed;
                }
                break;
        }
    }

    void OpenMenu()
    {
        state = MenuStates.opening;
        open = false;

        isOpen = true;
    }

    void CloseMenu()
    {
        state = MenuStates.closing;
        close = false;

        isOpen = false;
    }

    #region actions
    public void SkipAction()
    {
        // Set before the check, so the button slides out even when the action cannot be skipped.
        close = true;

        MoWAction action = GameManager.instance.GetCurrentAction();

        if (action.Skippable)
        {
            action.RemoveActionFromList();
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.AlignAllCards();
            UIManager.instance.selectingCardBackground = false;
            // Each candidate card stops being selectable and returns to normal size.
            foreach (CommunityCard selectableCard in GameManager.instance.possiblePicks)
            {
                selectableCard.possibleSelect = false;
                selectableCard.DisplSize = DisplaySize.normal;
            }
            if(action.origin  == ActionOrigins.faction)
            {
                // Only the first pending faction card is marked as having skipped its action.
                FactionManager.instance.pendingFactionCards[0].skippedAction = true;
            }
        }
    }
    #endregion

    #region buttons functions
    public void OpenButton()
    {
        open = true;
    }

    public void CloseButton()
    {
        close = true;
    }
    #endregion
}
