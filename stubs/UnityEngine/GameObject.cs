// Stand-in for UnityEngine.GameObject: name, tag, active state, components (found by type, a subclass matches), Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal string m_Tag = "Untagged";
        internal bool m_ActiveSelf = true;
        internal bool isAsset;
        internal bool dontDestroy;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        // Made by the engine: in the scene, or an asset while Host.Asset builds.
        internal GameObject(string name, bool rect)
        {
            m_Name = name;
            isAsset = Host.assetDepth > 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!isAsset) Host.objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag that is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            Host.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform)) ReplaceTransform();
                return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            Serializer.ApplyDefaults(c);
            if (activeInHierarchy) Host.Awaken(c);
            return c;
        }

        // The Transform becomes a RectTransform in place (same parent, children and sibling index).
        void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform { m_GameObject = this };
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            components[components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) found.Add(t);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // Active objects in the scene, by name.
        public static GameObject Find(string name)
        {
            // Names are compared whole: Unity's Find also reads a name containing '/' as a path
            // through the hierarchy, which this stub does not.
            foreach (GameObject go in Host.objects)
                if (!go.m_Destroyed && go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object has gives an empty array here, unlike Unity, which throws when the
        /// tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Host.objects)
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
