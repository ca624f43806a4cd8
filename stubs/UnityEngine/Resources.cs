// Stand-in for Unity's Resources: GameObjects from the prefab builders the host registered; art and sound as blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Prefabs are built once per path from the host's builders and cached; any other asset type
    /// gets one blank, named instance per path and type.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!prefabs.TryGetValue(path, out GameObject prefab))
                {
                    if (!builders.TryGetValue(path, out var build)) return null;
                    prefabs[path] = prefab = Host.Asset(build);
                }
                return prefab as T ?? prefab.GetComponent<T>();
            }
            if (!placeholders.TryGetValue((path, type), out Object asset))
            {
                if (type.IsAbstract) return null;
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[(path, type)] = asset;
            }
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        internal static void Reset()
        {
            builders.Clear();
            prefabs.Clear();
            placeholders.Clear();
        }
    }
}
