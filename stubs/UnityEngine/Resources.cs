// Stand-in for the Unity engine's Resources: prefabs built and registered by the host, blank placeholders for art nobody registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var go))
            {
                if (type.IsInstanceOfType(go))
                    return go;
                if (typeof(Component).IsAssignableFrom(type))
                    return go.GetComponent(type);
            }
            // Unity returns null for a path that holds no asset, while this stub hands back a
            // blank asset, cached once for each path and type, for the six types Placeholder
            // knows.
            if (type == typeof(Texture))
                type = typeof(Texture2D);
            if (!placeholders.TryGetValue((path, type), out var asset))
            {
                asset = Placeholder(type);
                if (asset == null)
                    return null;
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[(path, type)] = asset;
            }
            return asset;
        }

        // Missing art: a blank asset of the asked type.
        static Object Placeholder(Type type)
        {
            if (type == typeof(Sprite))
                return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D))
                return new Texture2D(1, 1);
            if (type == typeof(Font))
                return new Font();
            if (type == typeof(AudioClip))
                return new AudioClip();
            if (type == typeof(Material))
                return new Material();
            if (type == typeof(TextAsset))
                return new TextAsset();
            return null;
        }

        internal static IEnumerable<GameObject> AssetObjects() =>
            prefabs.Values.Where(g => !g.destroyed).SelectMany(Engine.Subtree);

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true, true).ToArray();
    }
}
