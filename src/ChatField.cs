/*
 * Moves the chat panel and viewport while this object's InputField has focus, and turns Return or
 * a finished touch keyboard into the pressedEnter event. Update reads the static
 * FixNavigation.system, so FixNavigation.Start must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChatField : MonoBehaviour
{
    public UnityEvent pressedEnter;

    public RectTransform chatPanel;
    public RectTransform viewportRect;
    public VerticalLayoutGroup chatLayout;
    public ScrollRect chatScroll;

    private InputField inputField;
    private TouchScreenKeyboard touchScreenKeyboard;
    private string inputText = string.Empty;


    private void Start()
    {
        inputField = GetComponent<InputField>();
    }

    private void Update()
    {
        if(inputField.isFocused)
        {
            // Focused layout lowers the viewport's top edge by 270 units and raises the panel to y
            // 225; the else branch puts them back at 0 and -50.
            viewportRect.offsetMax = new Vector2(viewportRect.offsetMax.x, -270);
            chatPanel.anchoredPosition3D = new Vector3(0,225, 0);

            // A normalized position of (0,0) scrolls the view to its bottom.
            chatScroll.normalizedPosition = new Vector2(0,0);

            // The keyboard is opened only while no reference is held; the reference is cleared
            // once the keyboard reports done.
            if (touchScreenKeyboard == null)
            {
                touchScreenKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
            }

            if (Input.GetKeyDown(KeyCode.Return) || touchScreenKeyboard.done)
            {
                // The event fires only when this object is the selected one, so Return pressed in
                // another field does not trigger it.
                if (FixNavigation.system.currentSelectedGameObject == gameObject)
                {
                    pressedEnter.Invoke();
                }

                if (touchScreenKeyboard.done)
                {
                    touchScreenKeyboard = null;
                }
            }
        }
        else
        {
            viewportRect.offsetMax = new Vector2(viewportRect.offsetMax.x, 0);
            chatPanel.anchoredPosition3D = new Vector3(0,-50, 0);
        }

        // Rebuilds the chat layout now, so the size and position changes above apply in this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(chatLayout.GetComponent<RectTransform>());
    }

    public void FocusThisItem()
    {
        FixNavigation.system.SetSelectedGameObject(gameObject, new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));
    }
    
}
