// Stand-in for the Unity engine (not the engine): Resources holds the assets that a game's build would
// ship; the caller registers them (the stand-in's own Register), prefabs included.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<Tuple<string, Object>> Assets = new List<Tuple<string, Object>>();

        /// <summary>
        /// The stand-in's own: registers an asset under a path (several may share one, as the sprites of
        /// one sheet do). A GameObject becomes a prefab: taken out of its scene and active again, it runs
        /// no Awake, Start or frame work; build it inactive so that nothing runs before.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                prefab.transform.Detach();
                prefab.IsAssetRoot = true;
                prefab.SceneData = null;
                prefab.ActiveSelfValue = true;
            }

            Assets.Add(Tuple.Create(path, asset));
        }

        internal static void Clear() => Assets.Clear();

        public static T Load<T>(string path) where T : Object =>
            (T) Assets.Where(asset => asset.Item1 == path).Select(asset => As(asset.Item2, typeof(T)))
                .FirstOrDefault(asset => asset != null);

        /// <summary>Every asset of that type at the path or in the folders under it.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            Assets.Where(asset => asset.Item1 == path || asset.Item1.StartsWith(path.TrimEnd('/') + "/"))
                .Select(asset => As(asset.Item2, systemTypeInstance)).Where(asset => asset != null).ToArray();

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }

            return asset is GameObject prefab && typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
        }
    }
}
