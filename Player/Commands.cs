// The commands a person types, one a line, read on a background thread and carried out on the main thread between frames:
//   click NAME             presses the Button on the active object NAME (invokes its onClick)
//   type NAME TEXT         sets that InputField's text
//   key [shift] KEYCODE    holds the key (and LeftShift) down for one frame
//   mouse NAME down|drag|up [X Y]   mouse event on that object at screen position X Y (default: the object's position)
//   wait SECONDS           keeps running frames
//   event METHOD [ARG]     fires an animation event, as the missing clip would (see AnimationEvent below)
//   screen                 the active scene and every active object's visible text, indented by hierarchy
//   quit                   (also at the end of input)
// A NAME with spaces is written in double quotes: mouse "Some Card" down.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    static readonly ConcurrentQueue<string> queue = new ConcurrentQueue<string>();

    public static void StartReading()
    {
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) queue.Enqueue(line);
            queue.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();
    }

    // Carries out the next command waiting, one a frame as a person types them; false once "quit" comes.
    public static bool RunNext()
    {
        if (queue.TryDequeue(out string line))
        {
            try
            {
                if (!Run(line)) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        return true;
    }

    public static bool Run(string line)
    {
        string rest = line;
        string command = Next(ref rest);
        switch (command)
        {
            case "": return true;
            case "quit": return false;
            case "screen": Console.Write(Screen()); return true;
            case "wait":
                if (!double.TryParse(Next(ref rest), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds)) break;
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (watch.Elapsed.TotalSeconds < seconds) Program.Frame();
                return true;
            case "key":
                string keyName = Next(ref rest);
                bool shift = keyName == "shift";
                if (shift) keyName = Next(ref rest);
                if (!Enum.TryParse(keyName, true, out KeyCode key)) { Console.WriteLine("unknown key: " + keyName); return true; }
                if (shift) Host.SetKey(KeyCode.LeftShift, true);
                Host.SetKey(key, true);
                Program.Frame();
                Host.SetKey(key, false);
                if (shift) Host.SetKey(KeyCode.LeftShift, false);
                return true;
            case "event":
                AnimationEvent(Next(ref rest), Next(ref rest));
                return true;
            case "click":
            case "type":
            case "mouse":
                string name = Next(ref rest);
                GameObject target = GameObject.Find(name) ?? CardById(name);
                if (target == null) { Console.WriteLine("no active object: " + name); return true; }
                if (command == "click") Click(target);
                else if (command == "type") Type(target, rest.Length > 0 ? rest.Substring(1) : "");
                else Mouse(target, Next(ref rest), rest);
                return true;
        }
        Console.WriteLine("unknown command: " + line);
        return true;
    }

    // As Unity fires a clip's event: the method (public or not) by that name, with no argument or the one given
    // (int, float or string), on every script of the object that holds each playing Animator (active, speed not 0).
    static void AnimationEvent(string method, string arg)
    {
        bool fired = false;
        foreach (Animator animator in UnityEngine.Object.FindObjectsOfType(typeof(Animator)))
        {
            if (!animator.enabled || animator.speed == 0) continue;
            foreach (MonoBehaviour script in animator.GetComponents<MonoBehaviour>())
                for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo m = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                        x => x.Name == method && x.GetParameters().Length == (arg == "" ? 0 : 1));
                    if (m == null) continue;
                    object[] args = arg == "" ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    try { m.Invoke(script, args); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    fired = true;
                    break;
                }
        }
        if (!fired) Console.WriteLine("no playing Animator takes the event " + method);
    }

    static void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button == null) Console.WriteLine(target.name + " has no Button");
        else if (!button.interactable) Console.WriteLine(target.name + " is not interactable");
        else button.onClick.Invoke();
    }

    static void Type(GameObject target, string text)
    {
        InputField field = target.GetComponent<InputField>();
        if (field == null) Console.WriteLine(target.name + " has no InputField");
        else field.text = text;
    }

    static void Mouse(GameObject target, string evt, string rest)
    {
        if (evt != "down" && evt != "drag" && evt != "up") { Console.WriteLine("mouse NAME down|drag|up [X Y]"); return; }
        Vector3 position = target.transform.position;
        string x = Next(ref rest), y = Next(ref rest);
        if (x != "" && y != "")
            position = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
        Host.Mouse(target, evt, position);
    }

    // A card by its id (card objects have no names of their own): the one out of the deck first.
    static GameObject CardById(string id)
    {
        Card found = null;
        foreach (Card card in UnityEngine.Object.FindObjectsOfType(typeof(Card)))
            if (card.cardID == id && card.gameObject.activeInHierarchy && (found == null || found.isInDeck)) found = card;
        return found != null ? found.gameObject : null;
    }

    // The next word of rest (or a "quoted name"); rest keeps what follows it.
    static string Next(ref string rest)
    {
        rest = rest.TrimStart();
        int end;
        string word;
        if (rest.StartsWith("\""))
        {
            end = rest.IndexOf('"', 1);
            if (end < 0) end = rest.Length;
            word = rest.Substring(1, end - 1);
            end = Math.Min(end + 1, rest.Length);
        }
        else
        {
            end = rest.IndexOf(' ');
            if (end < 0) end = rest.Length;
            word = rest.Substring(0, end);
        }
        rest = rest.Substring(end);
        return word;
    }

    // The active scene, then each root object's tree: objects with text (Text, TMP_Text, TextMesh, InputField) or a
    // Button in their subtree, indented by hierarchy. Inactive objects and objects scaled to nothing are not shown.
    public static string Screen()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
            if (t.parent == null) Print(t, 1, sb);
        return sb.ToString();
    }

    static bool Print(Transform t, int depth, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf || (t.localScale.x == 0 && t.localScale.y == 0)) return false;
        var children = new StringBuilder();
        bool shown = false;
        for (int i = 0; i < t.childCount; i++) shown |= Print(t.GetChild(i), depth + 1, children);

        string line = go.name;
        Button button = go.GetComponent<Button>();
        if (button != null) line += button.interactable ? " [Button]" : " [Button, not interactable]";
        InputField field = go.GetComponent<InputField>();
        if (field != null) line += " [InputField] \"" + field.text + "\"";
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
        if (!string.IsNullOrEmpty(text)) line += ": " + text.Replace("\n", " / ");
        if (!shown && button == null && field == null && string.IsNullOrEmpty(text)) return false;

        sb.Append(' ', depth * 2).Append(line).Append('\n').Append(children);
        return true;
    }
}
