// Stand-in for UnityEngine.Object: Unity's null for destroyed objects, Instantiate (deep copy of a GameObject tree), Destroy, Find; and the serializer's defaults and copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the serializer reads [Serializable]/[NonSerialized], as Unity's does

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name;
        internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the frame, as Unity does.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
            return t == null ? Clone(original, null) : Clone(original, null, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Clone(original, parent, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Any other object is copied with MemberwiseClone, so its lists, arrays and class
                // instances stay shared with the original; Unity's Instantiate copies such an
                // object through its serializer.
                var copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = Serializer.CloneTree(src, parent, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var (from, to) in pairs)
            {
                Serializer.CopyFields(from, to, map);
                Serializer.ApplyDefaults(to);
            }
            Host.Activate(root);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Host.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Host.FindAll(type);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    // What Unity's serializer does to component fields: defaults when a component is made, copies on Instantiate.
    internal static class Serializer
    {
        static readonly Dictionary<Type, List<(FieldInfo field, bool all)>> fieldCache = new Dictionary<Type, List<(FieldInfo, bool)>>();

        // The fields that carry a type's state. Types of this stand-in: all their fields (Unity's own components keep
        // their whole state); the game's types: the fields Unity serializes (public or [SerializeField], not static,
        // readonly or [NonSerialized]). The core classes' own bookkeeping is never copied.
        static List<(FieldInfo field, bool all)> Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var list)) return list;
                list = new List<(FieldInfo, bool)>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
                {
                    bool all = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (all ? IsCopyable(f.FieldType, true)
                                : !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsCopyable(f.FieldType, false))
                            list.Add((f, all));
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");

        internal static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsArray
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !IsSystem(t) && (t.Attributes & TypeAttributes.Serializable) != 0;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Unity's rules; in "all" mode (this stand-in's own types) delegates and object too.
        static bool IsCopyable(Type t, bool all)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Any struct passes here, [Serializable] or not, while Unity serializes a struct of
            // the game's own only when it is marked [Serializable]; such a field is copied here
            // but not by Unity.
            if (t.IsValueType) return true;
            if (all && (t == typeof(object) || typeof(Delegate).IsAssignableFrom(t))) return true;
            Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null) return !element.IsArray && !IsList(element) && IsCopyable(element, all);
            return IsSerializableClass(t);
        }

        // Null serialized fields get what Unity's serializer gives them.
        internal static void ApplyDefaults(object obj) => ApplyDefaults(obj, new HashSet<Type>());

        static void ApplyDefaults(object obj, HashSet<Type> path)
        {
            foreach (var (f, all) in Fields(obj.GetType()))
            {
                if (all || f.GetValue(obj) != null) continue;
                object value = DefaultFor(f.FieldType, path);
                if (value != null) f.SetValue(obj, value);
            }
        }

        static object DefaultFor(Type t, HashSet<Type> path)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            // A type already being built on this path gives null, so a class with a field of its
            // own type stops after one level; Unity expands such nesting down to its depth limit
            // instead.
            if (!IsSerializableClass(t) || !path.Add(t)) return null;
            object inst = New(t);
            ApplyDefaults(inst, path);
            path.Remove(t);
            return inst;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Copies the tree's objects (no fields yet); map takes each source GameObject/Component to its copy.
        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.m_Name, src.transform is RectTransform);
            go.m_Tag = src.m_Tag;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            if (parent != null) go.transform.Attach(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.m_Children)
                CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var (f, all) in Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (all && v != null && !v.GetType().IsValueType && IsSystem(v.GetType()) && !(v is string) && !(v is Delegate)
                    && !v.GetType().IsArray && !IsList(v.GetType()))
                    continue; // a dictionary or the like: the copy keeps its own
                f.SetValue(to, CopyValue(v, all, map));
            }
        }

        static object CopyValue(object v, bool all, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            // A struct goes across whole, so a list, array or class instance inside it stays
            // shared with the original, where Unity's serializer would copy it.
            if (t.IsValueType || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                    result = Delegate.Combine(result, one.Target is Object target && map.TryGetValue(target, out object nt)
                        ? Delegate.CreateDelegate(d.GetType(), nt, one.Method) : one);
                return result;
            }
            // An object met before gives its one copy, so two fields sharing an instance still
            // share one in the copy and cycles are kept; Unity serializes plain [Serializable]
            // classes by value, giving each field its own instance.
            if (map.TryGetValue(v, out object done)) return done;
            if (t.IsArray)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), all, map), i);
                return na;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(CopyValue(item, all, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object inst = New(t);
                map[v] = inst;
                CopyFields(v, inst, map);
                return inst;
            }
            return v;
        }
    }
}
