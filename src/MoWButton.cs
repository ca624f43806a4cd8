/*
 * Base class for clickable world objects driven by Unity's OnMouse events. It tracks whether a
 * press is held, eases the scale while held, and calls the virtual ButtonPressed on release over
 * the collider. Two static flags shared by all buttons gate input: canClick blocks every button,
 * and menuOpen limits clicks and animation to buttons marked insideWindow. Subclasses put their
 * action in an override of ButtonPressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoWButton : MonoBehaviour
{
    /// <summary>
    /// This field hides Behaviour.enabled, so clearing it only stops the checks in this class;
    /// Unity still calls the component's methods.
    /// </summary>
    public bool enabled = true;
    public ClickAnim clickAnim;
    public bool insideWindow; // TRUE: It is inside a popup window
                              // FALSE: It is on main game
    bool mouseClicking;
    public static bool menuOpen;
    public enum ClickAnim
    {
        none = 0,
        scale = 1,
    }

    public static bool canClick = true;

    float minScale = 1f;
    float maxScale = 1.05f;

    private void Start()
    {
        // The rest scale comes from the starting x scale, while maxScale stays at 1.05. For
        // example, a button resting at 0.8 grows toward 1.05 while pressed.
        minScale = transform.localScale.x;
    }

    private void FixedUpdate()
    {
        if (enabled)
        {
            if (!menuOpen)
            {
                HandleClickAnim();
            }
            else
            {
                if (insideWindow)
                {
                    HandleClickAnim();
                }
            }
        }
    }

    private void OnMouseUpAsButton()
    {


        if (enabled && canClick)
        {
            // With no menu open, the press must have begun on this button. In every other case, an
            // insideWindow button fires without checking mouseClicking.
            if (!menuOpen && mouseClicking)
            {
                ButtonPressed();
                MoWSoundManager.instance.PlayMenuSelectSound();
            }
            else
            {
                if (insideWindow)
                {
                    ButtonPressed();
                    MoWSoundManager.instance.PlayMenuSelectSound();
                } 
            }
        } 
    }

    public virtual void ButtonPressed()
    {
        //No methods here :)
    }

    void HandleClickAnim()
    {
        switch (clickAnim)
        {
            case ClickAnim.none:
                break;
            case ClickAnim.scale:
                if (mouseClicking)
                {
                    // Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 s each step
                    // closes 12% of the gap to the target scale.
                    transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(maxScale, maxScale, maxScale), 6 * Time.deltaTime);
                }
                else
                {
                    transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(minScale, minScale, minScale), 6 * Time.deltaTime);
                }
                break;
        }
    }

    private void OnMouseDown()
    {
        mouseClicking = true;
    }

    private void OnMouseUp()
    {
        mouseClicking = false;
    }

    private void OnMouseExit()
    {
        mouseClicking = false;
    }
}
