// Stand-in for UnityEngine's GameObject (Unity engine): name, tag, layer, active state, components, scene membership, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal SceneData m_Scene;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            m_Name = name ?? "";
            m_IsAsset = Lifecycle.AssetDepth > 0;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            if (!m_IsAsset)
            {
                m_Scene = SceneManager.SceneForNewObjects;
                m_Scene.roots.Add(this);
            }
            Lifecycle.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept here; Unity logs an error and leaves the layer unchanged for a value
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => m_Tag;
            // Any string is accepted here. Unity throws a UnityException for a tag that is not
            // defined in the project's tag list.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// This is a plain string comparison. Unity logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public Scene scene
        {
            get
            {
                var root = m_Transform.root.gameObject;
                return root.m_Scene != null ? new Scene(root.m_Scene) : default;
            }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            var wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            var isActive = activeInHierarchy;
            if (wasActive == isActive) return;
            if (isActive) Lifecycle.Activate(this);
            else Lifecycle.Deactivate(this);
        }

        internal void MoveToScene(SceneData target)
        {
            var root = m_Transform.root.gameObject;
            root.m_Scene?.roots.Remove(root);
            root.m_Scene = target;
            target.roots.Add(root);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
                return m_Transform as RectTransform ?? ReplaceTransform();
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && GetComponent(required) == null)
                        AddComponent(required);
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogWarning($"Can't add component '{componentType.Name}' to {name} because it disallows multiple components of its type.");
                return null;
            }
            if (componentType.IsAbstract)
            {
                Debug.LogError($"Cannot add component of abstract type {componentType.Name}");
                return null;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            SerializationDefaults.Apply(component);
            Lifecycle.OnComponentAdded(component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        private RectTransform ReplaceTransform()
        {
            var old = m_Transform;
            var rect = new RectTransform();
            rect.CopyFrom(old, true);
            m_Components[m_Components.IndexOf(old)] = rect;
            rect.m_GameObject = this;
            m_Transform = rect;
            old.m_Destroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();

        private IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in m_Transform.m_Children.ToArray())
            foreach (var go in child.gameObject.SelfAndDescendants(includeInactive))
                yield return go;
        }

        private IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            for (var t = m_Transform; t != null; t = t.parent) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) =>
            SelfAndDescendants(includeInactive).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) =>
            SelfAndAncestors(includeInactive).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        public T[] GetComponentsInParent<T>(bool includeInactive) =>
            SelfAndAncestors(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();

        // a unit-sized primitive: mesh filter and renderer (the mesh holds the unit box), and a box collider of that size
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var half = type == PrimitiveType.Plane ? new Vector3(5f, 0f, 5f) : type == PrimitiveType.Quad ? new Vector3(0.5f, 0.5f, 0f) : new Vector3(0.5f, 0.5f, 0.5f);
            if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) half.y = 1f;
            // Unity builds a full mesh and gives every shape but the cube a sphere, capsule or
            // mesh collider. Here each primitive gets a two-vertex mesh holding its corners and a
            // box collider.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString(), vertices = new[] { -half, half } };
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>().size = half * 2f;
            return go;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                var first = path.Split('/')[0];
                return Lifecycle.AllGameObjects()
                    .Where(go => go.transform.parent == null && go.name == first && go.activeInHierarchy)
                    .Select(go => path.Length == first.Length ? go : go.transform.Find(path.Substring(first.Length + 1))?.gameObject)
                    .FirstOrDefault(go => go != null && go.activeInHierarchy);
            }
            return Lifecycle.AllGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Unity throws a UnityException for an undefined tag. Here an unknown tag gives an empty
        /// array, and FindGameObjectWithTag gives null.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Lifecycle.AllGameObjects().Where(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();
    }
}
