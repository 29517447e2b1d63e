// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path from the ones registered through <see cref="StandIn.RegisterAsset"/>
    /// (no asset files exist here); an unknown path gives null.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.Ordinal);

        /// <summary>The asset registered at the path, or null.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>The asset registered at the path if it is of the given type, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (path != null && assets.TryGetValue(Normalise(path), out asset) && asset && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            return null;
        }

        /// <summary>The asset registered at the path if it is a T, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Nothing is held beyond the registered assets, so this does nothing.</summary>
        public static void UnloadUnusedAssets()
        {
        }

        private static string Normalise(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        internal static void Register(string path, Object asset)
        {
            string key = Normalise(path);
            if (asset == null)
            {
                assets.Remove(key);
            }
            else
            {
                assets[key] = asset;
            }
        }

        internal static void Clear()
        {
            foreach (Object asset in assets.Values)
            {
                GameObject go = asset as GameObject;
                if (go)
                {
                    Scene.DestroyNow(go);
                }
            }
            assets.Clear();
        }
    }
}
