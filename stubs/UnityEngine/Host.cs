// Stand-in for Unity's player loop: the host API (scenes, prefabs, frames, input) and the messages, coroutines, destroys and scene loads of each frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, in creation order
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int assetDepth, building;
        internal static Scene activeScene;
        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static SceneEntry pendingScene;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static int sceneHandles;
        static double fixedTime;
        static bool inEndOfFrame;

        public static string persistentDataPath;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == buildIndex || s.name == name);
            scenes.Add(new SceneEntry { index = buildIndex, name = name, build = build });
        }

        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { Resources.builders[resourcesPath] = build; }

        public static T Asset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        public static void LoadScene(string name)
        {
            Load(FindScene(name, -1) ?? throw new ArgumentException("No scene registered under " + name), null);
        }

        public static void Post(Action action) { posted.Enqueue(action); }

        public static void SetKey(KeyCode key, bool held) { Input.Set(key, held); }

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.now += deltaTime;
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            Input.NextFrame();
            while (posted.TryDequeue(out Action action)) Run(action);
            StartPending();
            // Every fixed step owed since the last frame is run, with no cap such as Unity's
            // Time.maximumDeltaTime, so a long Step gives many FixedUpdate calls in a row.
            while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToStarted(m => m.FixedUpdate);
            }
            Time.deltaTime = deltaTime;
            SendToStarted(m => m.Update);
            RunCoroutines(false);
            SendToStarted(m => m.LateUpdate);
            RunCoroutines(true);
            DestroyPending();
            if (pendingScene != null)
            {
                SceneEntry s = pendingScene;
                pendingScene = null;
                Load(s, pendingOps.ToArray());
                pendingOps.Clear();
            }
        }

        // "down", "drag" or "up" on target: Input's mouse state, the OnMouse* messages, the EventSystems pointer handlers.
        public static void Mouse(GameObject target, string evt, Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            if (evt == "down") Input.Set(KeyCode.Mouse0, true);
            if (evt == "up") Input.Set(KeyCode.Mouse0, false);
            // OnMouseUpAsButton is sent on every "up" over the target, while Unity sends it only
            // when the release is over the collider that took the press; no OnMouseEnter or
            // OnMouseExit is ever sent.
            if (target == null || !target.activeInHierarchy) return;
            // OnMouseOver comes each frame the pointer is over the object: after the press and each drag too.
            foreach (string message in evt == "down" ? new[] { "OnMouseDown", "OnMouseOver" } : evt == "drag" ? new[] { "OnMouseDrag", "OnMouseOver" } : new[] { "OnMouseUpAsButton", "OnMouseUp" })
                foreach (Component c in target.components.ToArray())
                {
                    MethodInfo m = Messages.Of(c).Get(message);
                    if (m != null) Call(c, m);
                }
            var data = new PointerEventData(EventSystem.current) { position = screenPosition };
            // As ExecuteEvents.ExecuteHierarchy: the nearest object (target or a parent) with a handler gets it.
            for (Transform t = target.transform; t != null; t = t.m_Parent)
            {
                // Up and drag go to the hierarchy of the object under the pointer, unlike Unity,
                // which sends up to the object that took the press and drag only to the object
                // found at the press once the drag threshold is passed.
                bool handled = false;
                foreach (Component c in t.m_GameObject.components.ToArray())
                {
                    if (evt == "down" && c is IPointerDownHandler down) { handled = true; Run(() => down.OnPointerDown(data)); }
                    if (evt == "drag" && c is IDragHandler drag) { handled = true; Run(() => drag.OnDrag(data)); }
                    if (evt == "up" && c is IPointerUpHandler up) { handled = true; Run(() => up.OnPointerUp(data)); }
                }
                if (handled) break;
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            scenes.Clear();
            pendingScene = null;
            pendingOps.Clear();
            while (posted.TryDequeue(out _)) { }
            activeScene = default;
            assetDepth = building = 0;
            fixedTime = 0;
            sceneHandles = 0;
            Resources.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ResetCache();
        }

        // ---- scenes ----

        internal static SceneEntry FindScene(string name, int index) => scenes.Find(s => name != null ? s.name == name : s.index == index);

        internal static void QueueLoad(SceneEntry scene, AsyncOperation op)
        {
            if (scene == null)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = scene;
            if (op != null) pendingOps.Add(op);
        }

        // Every root not kept by DontDestroyOnLoad goes; the scene becomes active and its builder makes it (messages
        // deferred); then Awake and OnEnable in creation order, sceneLoaded and OnLevelWasLoaded.
        static void Load(SceneEntry scene, AsyncOperation[] ops)
        {
            DestroyPending();
            foreach (GameObject go in objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.dontDestroy) pendingDestroy.Add(go);
            DestroyPending();
            bool first = sceneHandles == 0;
            activeScene = new Scene { handle = ++sceneHandles, m_Name = scene.name, m_BuildIndex = scene.index };
            building++;
            try { scene.build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count; j++) Awaken(go.components[j]);
            }
            if (ops != null)
                foreach (AsyncOperation op in ops) op.isDone = true;
            Run(() => SceneManager.RaiseSceneLoaded(activeScene));
            // Unity sends OnLevelWasLoaded after a load, not for the first scene (SettingsManager.Awake relies on it).
            for (int i = 0; !first && i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count; j++)
                {
                    Component c = go.components[j];
                    MethodInfo m = Messages.Of(c).OnLevelWasLoaded;
                    if (m != null && c.awoken && !go.m_Destroyed && go.activeInHierarchy) Call(c, m, scene.index);
                }
            }
        }

        // ---- messages ----

        internal sealed class Messages
        {
            static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
            readonly Type type;
            readonly Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
            public readonly MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded;

            Messages(Type type)
            {
                this.type = type;
                Awake = Get("Awake");
                OnEnable = Get("OnEnable");
                Start = Get("Start");
                Update = Get("Update");
                FixedUpdate = Get("FixedUpdate");
                LateUpdate = Get("LateUpdate");
                OnDisable = Get("OnDisable");
                OnDestroy = Get("OnDestroy");
                OnLevelWasLoaded = Get("OnLevelWasLoaded", typeof(int));
            }

            public static Messages Of(Component c)
            {
                Type t = c.GetType();
                if (!cache.TryGetValue(t, out Messages m)) cache[t] = m = new Messages(t);
                return m;
            }

            // The most derived declaration, public or private, below the engine's base classes.
            public MethodInfo Get(string name, params Type[] args)
            {
                if (found.TryGetValue(name, out MethodInfo m)) return m;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                     && t != typeof(Transform) && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                return found[name] = m;
            }
        }

        static void Call(Component c, MethodInfo m, params object[] args)
        {
            try
            {
                object result = m.Invoke(c, args.Length == 0 ? null : args);
                // Any message that returns an IEnumerator is run as a coroutine here, including
                // Update, FixedUpdate and LateUpdate, which Unity reports as an error instead of
                // running.
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Awake, then OnEnable if enabled: once, when the object is active in a scene and no scene is being built.
        internal static void Awaken(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.awoken || go.isAsset || building > 0 || go.m_Destroyed || !go.activeInHierarchy) return;
            c.awoken = true;
            Messages m = Messages.Of(c);
            if (m.Awake != null) Call(c, m.Awake);
            if (c.isEnabled && !c.enableCalled && go.activeInHierarchy)
            {
                c.enableCalled = true;
                if (m.OnEnable != null) Call(c, m.OnEnable);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (go.isAsset || go.m_Destroyed || !go.activeInHierarchy) return;
            for (int j = 0; j < go.components.Count; j++)
            {
                Component c = go.components[j];
                if (!c.awoken) Awaken(c);
                else if (c.isEnabled && !c.enableCalled && go.activeInHierarchy)
                {
                    c.enableCalled = true;
                    MethodInfo m = Messages.Of(c).OnEnable;
                    if (m != null) Call(c, m);
                }
            }
            List<Transform> children = go.m_Transform.m_Children;
            for (int k = 0; k < children.Count; k++) Activate(children[k].m_GameObject);
        }

        // OnDisable where OnEnable ran; the coroutines stop, as Unity stops them on deactivation.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (!c.enableCalled) continue;
                c.enableCalled = false;
                MethodInfo m = Messages.Of(c).OnDisable;
                if (m != null) Call(c, m);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Deactivate(child.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken) return;
            if (b.m_Enabled && !b.enableCalled && b.m_GameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                MethodInfo m = Messages.Of(b).OnEnable;
                if (m != null) Call(b, m);
            }
            else if (!b.m_Enabled && b.enableCalled)
            {
                b.enableCalled = false;
                MethodInfo m = Messages.Of(b).OnDisable;
                if (m != null) Call(b, m);
            }
        }

        // Start once, before the first Update, for each awake, enabled component of an active object.
        static void StartPending()
        {
            for (bool any = true; any;)
            {
                any = false;
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject go = objects[i];
                    for (int j = 0; j < go.components.Count; j++)
                    {
                        Component c = go.components[j];
                        if (c.started || !c.awoken || !c.isEnabled || go.m_Destroyed || !go.activeInHierarchy || pendingDestroy.Contains(go)) continue;
                        c.started = any = true;
                        MethodInfo m = Messages.Of(c).Start;
                        if (m != null) Call(c, m);
                    }
                }
            }
        }

        static void SendToStarted(Func<Messages, MethodInfo> pick)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count; j++)
                {
                    Component c = go.components[j];
                    if (!c.started || !c.isEnabled || c.m_Destroyed || go.m_Destroyed || !go.activeInHierarchy || pendingDestroy.Contains(go)) continue;
                    MethodInfo m = pick(Messages.Of(c));
                    if (m != null) Call(c, m);
                }
            }
        }

        // ---- destroy ----

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(go => go.m_Destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    go.m_Transform.m_Parent = null;
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.m_GameObject.components.Remove(c);
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
        }

        static void DestroyComponent(Component c)
        {
            Messages m = Messages.Of(c);
            if (c.enableCalled)
            {
                c.enableCalled = false;
                if (m.OnDisable != null) Call(c, m.OnDisable);
            }
            if (c.awoken && m.OnDestroy != null) Call(c, m.OnDestroy);
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            c.m_Destroyed = true;
        }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_GameObject.isAsset || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            if (co.done) return; // stopped from inside
            if (!more)
            {
                co.done = true;
                Coroutine w = co.waiter;
                if (w != null && !w.done && w.waitingOn == co) Advance(w);
                return;
            }
            object y = co.routine.Current;
            co.waitingOn = y;
            co.yieldFrame = Time.frameCount;
            switch (y)
            {
                case WaitForSeconds wait:
                    co.until = Time.now + wait.seconds;
                    break;
                case WaitForEndOfFrame _:
                    if (inEndOfFrame) co.yieldFrame++;
                    break;
                case Coroutine other:
                    if (other.done) co.waitingOn = null;
                    else if (other.waiter == null) other.waiter = co;
                    break;
                case CustomYieldInstruction _:
                    break;
                case IEnumerator nested:
                    var child = new Coroutine(co.owner, nested) { waiter = co };
                    co.waitingOn = child;
                    coroutines.Add(child);
                    Advance(child);
                    break;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.done;
            }
            if (Time.frameCount <= co.yieldFrame) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.now >= co.until - 1e-6;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (co.done) continue;
                bool ready = endOfFrame ? co.waitingOn is WaitForEndOfFrame && Time.frameCount >= co.yieldFrame : Ready(co);
                if (ready) Advance(co);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(co => co.done);
        }
    }
}
