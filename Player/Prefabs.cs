// The Resources prefabs the scripts load (Resources.Load<GameObject>(path)), built as the prefab would hold them.
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
    public static void Register()
    {
        Host.RegisterPrefab("Alert", () => Alert("Alert", false));
        Host.RegisterPrefab("AlertConfirmation", () => Alert("AlertConfirmation", true));
        TutorialScenes.RegisterPrefabs();
        MenuShop.RegisterPrefabs();
        MatchScene.RegisterPrefabs();
    }

    // MowDefaultAlert: a black backdrop (AlphaFade), a window (ObjectScaling) with title, description and its buttons.
    // The OK / confirm button closes it with the callback, the cancel button without.
    public static GameObject Alert(string name, bool confirmation)
    {
        GameObject root = Ui.Rect(name);
        MowDefaultAlert alert = root.AddComponent<MowDefaultAlert>();
        alert.black = Ui.Fade(Ui.Rect("AlertBlack", root.transform), 0.8f);
        GameObject window = Ui.Rect("AlertWindow", root.transform);
        alert.alert = Ui.Scaling(window);
        alert.title = Ui.Text("AlertTitle", window.transform);
        alert.description = Ui.Text("AlertDescription", window.transform);
        if (confirmation)
        {
            CloseButton("AlertConfirmButton", window.transform, "Confirm", alert, true);
            CloseButton("AlertCancelButton", window.transform, "Cancel", alert, false);
        }
        else
        {
            CloseButton("AlertOkButton", window.transform, "OK", alert, true);
        }
        return root;
    }

    static void CloseButton(string name, Transform parent, string label, MowDefaultAlert alert, bool usingCallBack)
    {
        Button b = Ui.Button(name, parent, label, null);
        AlertClose call = b.gameObject.AddComponent<AlertClose>();
        call.alert = alert;
        call.usingCallBack = usingCallBack;
        b.onClick.AddListener(call.Click);
    }
}

// The prefab's persistent onClick call MowDefaultAlert.Close(bool) with its argument. A component, so that Instantiate
// points the copy's listener at the copy's alert (a listener on a component is remapped; a lambda would not be).
class AlertClose : MonoBehaviour
{
    public MowDefaultAlert alert;
    public bool usingCallBack;
    public void Click() { alert.Close(usingCallBack); }
}
