// Unity's serialization rules for the stand-in (NOT Unity API): which fields Unity serializes, the defaults its
// deserializer leaves in them, and the host's helper that fills a built object's fields as a scene would have held
// them (a field named "...prefab..." gets a prefab asset instead of a child).
// Settings assets, one rule: a ScriptableObject field of type T is filled from <SettingsFolder>/<T's class name>.json
// (JsonUtility rules), one shared asset per type, named after the type; Resources.Load<T>("any/path/Name") of a
// ScriptableObject type reads <SettingsFolder>/Name.json. An asset read so gets its own ScriptableObject fields (and
// those of its serializable classes) by the same rule, as Unity resolves an asset's references to other assets; its
// unset Sprite fields get blank placeholders (missing art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class UnitySerialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // public or [SerializeField] instance fields, not readonly or [NonSerialized], of a serializable type; base class first
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(SerializeReference), false))
                            && (IsSerializable(f.FieldType) || f.IsDefined(typeof(SerializeReference), false) && !f.FieldType.IsValueType))
                .ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        internal static bool IsSerializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(type.GetGenericArguments()[0]);
            return IsElement(type);
        }

        private static bool IsElement(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsPlainSerializable(type);

        internal static bool IsPlainSerializable(Type type) =>
            type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsPrimitive && !type.IsEnum
            && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type)
            && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>));

        // as Unity builds them: by the parameterless constructor, else without running one
        internal static object Create(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
    }

    // What Unity's deserializer leaves in serialized fields: strings "", empty lists and arrays, serializable classes built.
    internal static class SerializationDefaults
    {
        internal static void Apply(object target, int depth = 7)
        {
            if (depth <= 0) return;
            foreach (var field in UnitySerialization.Fields(target.GetType()))
            {
                if (field.IsDefined(typeof(SerializeReference), false)) continue;
                var type = field.FieldType;
                var value = field.GetValue(target);
                if (value != null)
                {
                    if (!type.IsValueType && UnitySerialization.IsPlainSerializable(type)) Apply(value, depth - 1);
                    continue;
                }
                if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(type));
                else if (!type.IsValueType && UnitySerialization.IsPlainSerializable(type))
                {
                    value = UnitySerialization.Create(type);
                    Apply(value, depth - 1);
                    field.SetValue(target, value);
                }
            }
        }
    }

    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, ScriptableObject> s_Assets = new Dictionary<Type, ScriptableObject>();
        internal static string SettingsFolder = Path.Combine(Directory.GetCurrentDirectory(), "settings");

        internal static void Reset() => s_Assets.Clear();

        internal static void Fill(GameObject go, int depth)
        {
            foreach (var component in go.m_Components.ToArray())
                if (!(component is Transform)) FillObject(component, go, depth, 7);
        }

        private static void FillObject(object target, GameObject owner, int depth, int nesting)
        {
            foreach (var field in UnitySerialization.Fields(target.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                // a toggle's group is the one its panel shares, if any: a group of its own would switch it on
                if (target is UI.Toggle && type == typeof(UI.ToggleGroup)) continue;
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    if (!(value as Object) && !type.IsAbstract) field.SetValue(target, SharedAsset(type));
                }
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    if ((value as Object) || depth <= 0) continue;
                    var isPrefab = field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                    if (isPrefab) Lifecycle.AssetDepth++;
                    try
                    {
                        var child = new GameObject(ObjectName(field.Name));
                        if (type == typeof(RectTransform) || owner.transform is RectTransform) child.AddComponent<RectTransform>();
                        if (!isPrefab) child.transform.SetParent(owner.transform, false);
                        var filled = type == typeof(GameObject) ? child : (Object)(child.GetComponent(type) ?? child.AddComponent(type));
                        field.SetValue(target, filled);
                        Fill(child, depth - 1);
                    }
                    finally
                    {
                        if (isPrefab) Lifecycle.AssetDepth--;
                    }
                }
                else if (owner == null && type == typeof(Sprite))
                {
                    if (!(value as Object)) field.SetValue(target, Resources.Load<Sprite>(field.Name));
                }
                else if (value != null && nesting > 0 && !type.IsValueType && UnitySerialization.IsPlainSerializable(type) && !(value is UnityEventBase))
                {
                    FillObject(value, owner, depth, nesting - 1);
                }
            }
        }

        private static string ObjectName(string fieldName)
        {
            var name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName.TrimStart('_');
            var backing = name.IndexOf(">k__BackingField", StringComparison.Ordinal);
            if (name.StartsWith("<") && backing > 0) name = name.Substring(1, backing - 1);
            return name.Length == 0 ? fieldName : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        private static ScriptableObject SharedAsset(Type type)
        {
            if (s_Assets.TryGetValue(type, out var asset) && asset) return asset;
            asset = LoadAsset(type, type.Name);
            if (asset == null)
            {
                Debug.LogWarning($"No settings asset {Path.Combine(SettingsFolder, type.Name + ".json")}: using an empty {type.Name}.");
                asset = ScriptableObject.CreateInstance(type);
                asset.name = type.Name;
            }
            return s_Assets[type] = asset;
        }

        // Reads <SettingsFolder>/<name>.json into a new asset of the type (Awake/OnEnable after its fields are read), or null.
        internal static ScriptableObject LoadAsset(Type type, string name)
        {
            var path = Path.Combine(SettingsFolder, name + ".json");
            if (!File.Exists(path)) return null;
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            SerializationDefaults.Apply(asset);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(path), asset);
            FillObject(asset, null, 0, 7);
            Lifecycle.AwakeAsset(asset);
            return asset;
        }
    }
}
