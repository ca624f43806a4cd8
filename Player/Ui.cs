// Builds the plain objects the scene builders and prefab builders are made of (what Unity's editor would hold).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Ui
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    // A UI object: its transform is a RectTransform (as every object under a Canvas).
    public static GameObject Rect(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Rect(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static InputField Input(string name, Transform parent)
    {
        return Rect(name, parent).AddComponent<InputField>();
    }

    // A button with a child "Label" Text, its onClick wired as the scene wires it.
    public static Button Button(string name, Transform parent, string label, UnityAction onClick)
    {
        GameObject go = Rect(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Text("Label", go.transform, label);
        return b;
    }

    // A window that scales between point 0 (hidden, scale 0) and point 1 (shown, scale 1) in about half a second.
    public static ObjectScaling Scaling(GameObject go)
    {
        ObjectScaling s = go.AddComponent<ObjectScaling>();
        s.autoGoToNextPoint = false;
        s.objectScales = new ObjectScales[] {
            new ObjectScales { finalScale = Vector3.zero, speed = 10 },
            new ObjectScales { finalScale = Vector3.one, speed = 10 } };
        go.transform.localScale = Vector3.zero;
        return s;
    }

    // A panel that slides between the given local positions (point 0 first).
    public static ObjectMovement Movement(GameObject go, params Vector3[] points)
    {
        ObjectMovement m = go.AddComponent<ObjectMovement>();
        m.autoGoToNextPoint = false;
        m.objectPositions = new ObjectPosition[points.Length];
        for (int i = 0; i < points.Length; i++)
            m.objectPositions[i] = new ObjectPosition { finalPos = points[i], speed = 10 };
        return m;
    }

    // A black backdrop that fades in to the given alpha.
    public static AlphaFade Fade(GameObject go, float alpha)
    {
        go.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        AlphaFade f = go.AddComponent<AlphaFade>();
        f.finalAlpha = alpha;
        f.speed = 2;
        return f;
    }
}
