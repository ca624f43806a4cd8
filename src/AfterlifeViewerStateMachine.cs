/*
 * Drives the afterlife viewer menu through closed, opening, open, closing and unloading states
 * from Update. Callers only set open or close requests, and Update acts on them by asking
 * ObjectMovement to move to point 1 for opening or point 0 for closing. FinalPosition advances the
 * state when a move ends. Opening builds the cards at once through the filler. Closing passes
 * through unloading, which empties the filler if it reports full before returning to closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterlifeViewerStateMachine : MoWGenericMenu
{
    /// <summary>
    /// Set in Start, so other scripts reach this menu through it only after Start has run.
    /// </summary>
    public static AfterlifeViewerStateMachine instance;
    public MenuStates state;
    RectTransform rect;

    [Space(10)]
    [Header("Spawn")]
    public GameObject closeButton;
    GameObject viewport;

    [Space(10)]
    [Header("Positions")]
    public Vector2 closedPosition;
    public Vector2 openPosition;

    [Space(10)]
    [Header("Components")]
    public AfterlifeViewerFiller filler;

    //Rutinas
    bool open;
    /// <summary>
    /// open and close are one-shot requests set by the public methods and cleared by Update when
    /// acted on.
    /// </summary>
    bool close;
    bool action;

    string buttonText;

    /// <summary>
    /// Cached in Start; its arrival events come back through FinalPosition.
    /// </summary>
    ObjectMovement objMov;

    public static readonly float speed = 5.65f;
    public static readonly float stateChangeDiff = 5.0f;

    void OnEnable()
    {
        GetComponent<ObjectMovement>().OnFinalPosition += FinalPosition;
    }

    void OnDisable()
    {
        GetComponent<ObjectMovement>().OnFinalPosition -= FinalPosition;
    }

    void Start()
    {
        instance = this;
        rect = GetComponent<RectTransform>();
        closedPosition = rect.anchoredPosition;

        viewport = transform.GetChild(0).gameObject;
        viewport.SetActive(false);
        objMov = GetComponent<ObjectMovement>();
    }

    /// <summary>
    /// Arrival at point 0 while closing moves on to unloading, and arrival at point 1 while opening
    /// moves on to open. Arrivals in any other state are ignored.
    /// </summary>
    void FinalPosition(int position)
    {
        if(position == 0 && state == MenuStates.closing)
        {
            state = MenuStates.unloading;
        }
        else if(position == 1 && state == MenuStates.opening)
        {
            state = MenuStates.open;
        }
    }

    void Update () {

        switch (state)
        {
            case MenuStates.closed:
                if (viewport.activeSelf)
                {
                    viewport.SetActive(false);
                }

                // viewport is this same first child, so it stays hidden until an open request is
                // handled below.
                transform.GetChild(0).gameObject.SetActive(false);

                if (open)
                {
                    objMov.MoveToPoint(1);

                    // Cards are built immediately with the stored action mode and button text
                    // while the panel starts moving.
                    state = MenuStates.opening;

                    if(state == MenuStates.opening)
                    {
                        if (!viewport.activeSelf)
                        {
                            viewport.SetActive(true);
                        }

                        filler.FillAfterlifeViewer(action, buttonText);
                    }

                    open = false;
                    MenuManager.instance.DarkenScreen();
                    isOpen = true;
                }
                break;

            // Waits for the filler's stepwise load to report full before switching to opening. The
            // action flag is handed over first, so the batches build with the right buttons.
            case MenuStates.loading:
                if (!viewport.activeSelf)
                {
                    viewport.SetActive(true);
                }

                if(action)
                {
                    filler.action = true;
                }
                else
                {
                    filler.action = false;
                }

                if(filler.state == FillerStates.empty)
                {
                    filler.state = FillerStates.loading;
                }
                else if(filler.state == FillerStates.full)
                {
                    state = MenuStates.opening;
                    MoWSoundManager.instance.PlayMenuSound();
                }
                break;

            case MenuStates.opening:
                //Chequear estar en posicion
                break;

            case MenuStates.open:
                if (close)
                {
                    objMov.MoveToPoint(0);

                    state = MenuStates.closing;
                    close = false;
                    isOpen = false;
                    MenuManager.instance.ClearScreen();
                    MoWSoundManager.instance.PlayMenuSound();
                }
                break;

            case MenuStates.closing:
                //Chequear estar en posicion
                break;

            // Asks the filler to unload if it is full and returns to closed once it is empty. A
            // filler left empty by the immediate fill passes straight through.
            case MenuStates.unloading:
                if(filler.state == FillerStates.full)
                {
                    filler.state = FillerStates.unloading;
                }
                else if(filler.state == FillerStates.empty)
                {
                    state = MenuStates.closed;
                }
                break;
        }
    }

    /// <summary>
    /// Ignored while the menu is opening, open or loading; otherwise queues a plain view with the
    /// close button visible.
    /// </summary>
    public void OpenAfterlifeViewer()
    {
        if (state != MenuStates.open && state != MenuStates.opening && state != MenuStates.loading)
        {
            open = true;
            action = false;

            closeButton.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void CloseAfterlifeViewer()
    {
        Debug.Log("Llamo al cerrar con el estado en: " + state);
        if (state != MenuStates.closed && state != MenuStates.closing && state != MenuStates.unloading)
        {
            close = true;
        }
    }

    /// <summary>
    /// Queues an action view with the given button text and hides the close button. If the menu is
    /// loading, opening or open, a close is also requested, and the pending open is acted on once
    /// the state returns to closed.
    /// </summary>
    public void OpenAfterlifeAction(string _buttonText = "REVIVE")
    {
        buttonText = _buttonText;

        if(state == MenuStates.loading || state == MenuStates.opening || state == MenuStates.open)
        {
            close = true;
        }

        open = true;
        action = true;

        closeButton.SetActive(false);
    }
}
