/*
 * Fades a full-screen Image between transparent and dark using a four-state machine run in Update.
 * DarkenScreen and ClearScreen only set one-shot request flags. Update consumes those flags, eases
 * the colour toward its target each frame and blocks raycasts while the screen is dark. Clearing
 * is held back until no menu in MenuManager.instance.menus reports isOpen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDarknessSM : MonoBehaviour
{
    public FillerStates state;

    /// <summary>
    /// Multiplied by deltaTime, this is the fraction of the remaining colour gap closed each frame,
    /// so each fade slows as it nears its target.
    /// </summary>
    public static readonly float speed = 5.65f;
    public static readonly Color empty = new Color(0f, 0f, 0f, 0f);
    public static readonly Color full = new Color(0f, 0f, 0f, .85f);

    public static readonly Color contEmpty = new Color(0f, 0f, 0f, 0f);
    public static readonly Color contFull = new Color(1f, 1f, 1f, 1f);

    public static MenuDarknessSM instance;
    Image image;
    bool load;
    bool unload;

    private void Awake()
    {
        instance = this;
        image = GetComponent<Image>();
    }

    void Update()
    {
        switch (state)
        {
            case FillerStates.empty:

                image.color = empty;
                image.raycastTarget = false;

                if (load)
                {
                    load = false;
                    state = FillerStates.loading;
                }
                break;
            case FillerStates.loading:

                image.color = Color.Lerp(image.color, full, speed * Time.deltaTime);
                image.raycastTarget = true;
                // Moves to full once alpha passes 0.47, well short of the 0.85 target; the full
                // state then snaps straight to 0.85.
                if (0.5f - image.color.a < 0.03f)
                {
                    state = FillerStates.full;
                }
                break;
            case FillerStates.full:

                image.color = full;

                if (unload)
                {
                    bool canUnload = true;
                    // The unload request stays pending while any menu is open and is checked again
                    // every frame.
                    foreach (MoWGenericMenu menu in MenuManager.instance.menus)
                    {
                        if (menu.isOpen)
                            canUnload = false;
                    }
                    if (canUnload)
                    {
                        unload = false;
                        state = FillerStates.unloading;
                    }
                }
                break;
            case FillerStates.unloading:

                image.color = Color.Lerp(image.color, empty, speed * Time.deltaTime);
                // Lerp never reaches zero exactly, so this threshold ends the fade; the empty
                // state then writes the exact transparent colour and turns raycasts off.
                if (image.color.a < 0.03f)
                {
                    state = FillerStates.empty;
                }
                break;
        }
    }

    public void DarkenScreen()
    {
        // A call made during unloading sets load, but load is read only in the empty state, so
        // darkening begins after the fade-out completes.
        if (state == FillerStates.empty || state == FillerStates.unloading)
        {
            load = true;
        }
    }

    public void ClearScreen()
    {
        // Likewise, a request made during loading takes effect only once the full state is
        // reached.
        if (state == FillerStates.full || state == FillerStates.loading)
        {
            unload = true;
        }
    }
}
