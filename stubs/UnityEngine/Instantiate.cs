// Stand-in for the copying behind UnityEngine's Object.Instantiate (Unity engine): a GameObject hierarchy is copied
// with its components' serialized fields (see UnitySerialization); references to objects inside the copied hierarchy
// point at their copies, others stay; the copies get Awake/OnEnable once complete. Stand-in components keep their
// state in [SerializeField] fields so that it is copied too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A GameObject, or a component's whole GameObject, is rebuilt object by object; then each
    /// copied non-Transform component gets its serialized fields, with references remapped through
    /// the source-to-copy map. BeginDefer/EndDefer hold Awake/OnEnable until fields and pose are
    /// set. Any other Object is shallow-copied, with field copying only for a ScriptableObject.
    /// </summary>
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.NewIdentity();
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so)
                {
                    CopyFields(original, so, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                    Lifecycle.AwakeAsset(so);
                }
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Lifecycle.BeginDefer();
            try
            {
                root = CopyHierarchy(sourceGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component source && !(source is Transform)) CopyFields(source, pair.Value, map);
                root.name = sourceGo.name + "(Clone)";
                var t = root.transform;
                if (worldPositionStays || parent == null)
                {
                    t.position = sourceGo.transform.position;
                    t.rotation = sourceGo.transform.rotation;
                    t.localScale = sourceGo.transform.lossyScale;
                }
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (pose.HasValue) t.SetPositionAndRotation(pose.Value.position, pose.Value.rotation);
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, hideFlags = source.hideFlags };
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.CopyFrom(source.transform, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.m_Components)
            {
                if (component is Transform || component.m_Destroyed) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.AttachComponent(clone);
                if (component is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                Lifecycle.OnComponentAdded(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.m_Children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in UnitySerialization.Fields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            // A struct is returned as one boxed value, so its reference-typed fields stay shared
            // with the source, whereas Unity's serialized copy duplicates the fields inside a
            // serializable struct.
            if (type.IsValueType) return value;
            var newObject = UnitySerialization.Create(type);
            CopyFields(value, newObject, map);
            return newObject;
        }
    }
}
