// Stand-in for UnityEngine's Resources (Unity engine): Load returns what the host registered for the path
// (Engine.RegisterResource), else a blank placeholder of the requested type (an empty prefab, a 1x1 texture or sprite,
// a font, a ScriptableObject read from the settings folder or created empty); each path loads once and is cached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> s_Factories = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        internal static void Register(string path, Func<Object> factory)
        {
            s_Factories[path] = factory;
            s_Loaded.Keys.Where(k => k.Item1 == path).ToList().ForEach(k => s_Loaded.Remove(k));
        }

        internal static void ResetCache() => s_Loaded.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Factories.ContainsKey(path))
            {
                var asset = Cached(path, typeof(Object), () => s_Factories[path]());
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                return asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
            }
            return Cached(path, systemTypeInstance, () => Placeholder(path, systemTypeInstance));
        }

        /// <summary>
        /// LoadAll lists only paths the host registered and makes no placeholders, so an
        /// unregistered folder gives an empty array where Unity would return the assets stored
        /// under that folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            s_Factories.Keys.Where(p => p.StartsWith(path.TrimEnd('/') + "/")).OrderBy(p => p)
                .Select(p => Load(p, typeof(T)) as T).Where(a => a != null).ToArray();

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Lifecycle.AllObjects().Concat(s_Loaded.Values).Where(o => type.IsInstanceOfType(o) && o).Distinct().ToArray();

        private static Object Cached(string path, Type type, Func<Object> load)
        {
            if (s_Loaded.TryGetValue((path, type), out var asset) && asset) return asset;
            asset = load();
            if (asset != null) s_Loaded[(path, type)] = asset;
            return asset;
        }

        private static Object Placeholder(string path, Type type)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject)) return Engine.CreatePrefab(name);
            if (typeof(Component).IsAssignableFrom(type)) return Engine.CreatePrefab(name, go => go.AddComponent(type)).GetComponent(type);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return SerializedFields.LoadAsset(type, name) ?? ScriptableObject.CreateInstance(type);
            if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D))
            {
                var texture = new Texture2D(1, 1) { name = name };
                if (type != typeof(Sprite)) return texture;
                var sprite = Sprite.Create(texture, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (type.IsAbstract) return null;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            return placeholder;
        }
    }
}
