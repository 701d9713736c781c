// Stand-in for UnityEngine's Transform (Unity engine): parent/child hierarchy with sibling order; local position,
// rotation and scale composed through the hierarchy into world values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Parent links, child lists and scene root lists are updated together by SetParent, which
    /// keeps world position, rotation and scale when asked. It then sends the children-changed and
    /// parent-changed messages and activates or deactivates the object when its active state in the
    /// hierarchy flips.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public bool hasChanged { get; set; }

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set { SetLocalPosition(value); Changed(); }
        }

        internal virtual Vector3 GetLocalPosition() => m_LocalPosition;
        internal virtual void SetLocalPosition(Vector3 value) => m_LocalPosition = value;

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set { m_LocalRotation = Quaternion.Normalize(value); Changed(); }
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set { m_LocalScale = value; Changed(); }
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, so a rotated parent gives other
        /// values than Unity.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
        public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1E-12f) rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of a GameObject to one of its children.");
                return;
            }
            Vector3 worldPosition = position, scale = lossyScale;
            var worldRotation = rotation;
            var go = gameObject;
            var wasActive = go.activeInHierarchy && !go.m_IsAsset;
            var oldParent = m_Parent;

            if (oldParent != null) oldParent.m_Children.Remove(this);
            else go.m_Scene?.roots.Remove(go);
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                go.m_Scene = null;
                if (go.m_IsAsset != parent.gameObject.m_IsAsset) Lifecycle.SetAsset(go, parent.gameObject.m_IsAsset);
            }
            else if (!go.m_IsAsset)
            {
                go.m_Scene = oldParent?.root.gameObject.m_Scene ?? SceneManagement.SceneManager.SceneForNewObjects;
                go.m_Scene.roots.Add(go);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
            }
            Changed();
            Lifecycle.SendMessage(oldParent, "OnTransformChildrenChanged");
            Lifecycle.SendMessage(parent, "OnTransformChildrenChanged");
            Lifecycle.SendMessage(this, "OnTransformParentChanged");

            var isActive = go.activeInHierarchy && !go.m_IsAsset;
            if (isActive && !wasActive) Lifecycle.Activate(go);
            else if (!isActive && wasActive) Lifecycle.Deactivate(go);
        }

        private static float Div(float a, float b) => b == 0f ? a : a / b;

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_Parent)
                if (t == parent) return true;
            return false;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = part == ".." ? t.m_Parent : t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Siblings().IndexOf(gameObject);

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                var roots = Siblings();
                roots.Remove(gameObject);
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), gameObject);
                return;
            }
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            Lifecycle.SendMessage(m_Parent, "OnTransformChildrenChanged");
        }

        private List<GameObject> Siblings() => gameObject.m_Scene?.roots ?? new List<GameObject>();

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// Walks a copy of the child list, so reparenting children during the loop skips none,
        /// unlike Unity's live enumeration.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

        internal void Changed()
        {
            hasChanged = true;
            for (var i = 0; i < m_Children.Count; i++) m_Children[i].Changed();
        }

        // copies the local values; with takePlace, this transform replaces `other` in its hierarchy (Transform -> RectTransform)
        internal virtual void CopyFrom(Transform other, bool takePlace)
        {
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
            if (takePlace)
            {
                m_Parent = other.m_Parent;
                if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(other)] = this;
                m_Children.AddRange(other.m_Children);
                foreach (var child in m_Children) child.m_Parent = this;
                other.m_Children.Clear();
            }
            SetLocalPosition(other.localPosition);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
