/*
 * Invokes pressedEnter when Return is pressed while this object is selected in
 * FixNavigation.system, and FocusThisItem selects it. FixNavigation must have set system before
 * either runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class TextFieldEnter : MonoBehaviour {

    public UnityEvent pressedEnter;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            if(FixNavigation.system.currentSelectedGameObject == gameObject)
            {
                pressedEnter.Invoke();
            }
        }
    }

    public void FocusThisItem()
    {
        FixNavigation.system.SetSelectedGameObject(gameObject, new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));
    }
}
