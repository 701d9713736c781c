// Stand-in for UnityEngine's physics queries (Unity engine): Collider, BoxCollider, MeshCollider (its mesh's box),
// Rigidbody (no dynamics), LayerMask, RaycastHit and Physics.Raycast/OverlapBox/CheckBox, which test the enabled colliders
// of active objects as oriented boxes in world space (separating-axis test), so overlapping parts really collide.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> s_Names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
        };

        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Layers past Unity's built-in ones are given to names in the order they are first asked for (from 8 on).
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for any name not defined in the project's layer settings; here an
            // unknown name gets a new layer, and -1 comes back only once all 32 are taken.
            if (string.IsNullOrEmpty(layerName)) return -1;
            var index = s_Names.IndexOf(layerName);
            if (index >= 0) return index;
            while (s_Names.Count < 8) s_Names.Add("");
            if (s_Names.Count >= 32) return -1;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, layer) => mask | (1 << layer));
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>
        /// Triggers are dropped only for Ignore, so UseGlobal always includes them; Unity resolves
        /// UseGlobal through Physics.queriesHitTriggers, which can be switched off.
        /// </summary>
        internal bool Queryable(int layerMask, QueryTriggerInteraction triggers) =>
            m_Enabled && !m_Destroyed && gameObject.activeInHierarchy && (layerMask & (1 << gameObject.layer)) != 0
            && !(m_IsTrigger && triggers == QueryTriggerInteraction.Ignore);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        internal override Bounds LocalBox => new Bounds(m_Center, m_Size);
    }

    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_SharedMesh;
        public Mesh sharedMesh { get => m_SharedMesh; set => m_SharedMesh = value; }

        /// <summary>
        /// Unity tests a mesh collider against the mesh's own shape, or its convex hull if convex;
        /// here only the shared mesh's local bounds are used, so empty corners of that box also
        /// register hits.
        /// </summary>
        internal override Bounds LocalBox => m_SharedMesh != null ? m_SharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;

        private static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.Queryable(layerMask, triggers));

        // An oriented box: centre, unit axes, half extents along them.
        private struct Box
        {
            public Vector3 Center;
            public Vector3[] Axes;
            public Vector3 Half;

            public static Box Of(Collider c)
            {
                var t = c.transform;
                var local = c.LocalBox;
                var scale = t.lossyScale;
                return new Box
                {
                    Center = t.TransformPoint(local.center),
                    Axes = new[] { t.right, t.up, t.forward },
                    Half = new Vector3(Mathf.Abs(local.extents.x * scale.x), Mathf.Abs(local.extents.y * scale.y), Mathf.Abs(local.extents.z * scale.z))
                };
            }

            public float Radius(Vector3 axis) =>
                Half.x * Mathf.Abs(Vector3.Dot(Axes[0], axis)) + Half.y * Mathf.Abs(Vector3.Dot(Axes[1], axis)) + Half.z * Mathf.Abs(Vector3.Dot(Axes[2], axis));
        }

        private static bool Overlap(Box a, Box b)
        {
            var d = b.Center - a.Center;
            var axes = new List<Vector3>(15);
            axes.AddRange(a.Axes);
            axes.AddRange(b.Axes);
            foreach (var x in a.Axes)
            foreach (var y in b.Axes)
            {
                var c = Vector3.Cross(x, y);
                if (c.sqrMagnitude > 1E-8f) axes.Add(c.normalized);
            }
            foreach (var axis in axes)
                if (Mathf.Abs(Vector3.Dot(d, axis)) > a.Radius(axis) + b.Radius(axis)) return false;
            return true;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default,
            int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            if (orientation.x == 0f && orientation.y == 0f && orientation.z == 0f && orientation.w == 0f) orientation = Quaternion.identity;
            var query = new Box
            {
                Center = center,
                Axes = new[] { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward },
                Half = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z))
            };
            return Colliders(layerMask, queryTriggerInteraction).Where(c => Overlap(query, Box.Of(c))).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var found = false;
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                if (!RaycastBox(ray, Box.Of(c), out var distance, out var normal) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // slab test in the box's own axes
        private static bool RaycastBox(Ray ray, Box box, out float distance, out Vector3 normal)
        {
            // Unity ignores a collider the ray starts inside; here tmin starts at 0, so an origin
            // inside a box gives a hit at distance 0 with a zero normal, since no slab's entry
            // value rises above 0.
            float tmin = 0f, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            var o = ray.origin - box.Center;
            for (var i = 0; i < 3; i++)
            {
                var axis = box.Axes[i];
                float e = Vector3.Dot(axis, o), f = Vector3.Dot(axis, ray.direction), h = box.Half[i];
                if (Mathf.Abs(f) < 1E-9f)
                {
                    if (e < -h || e > h) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (-h - e) / f, t2 = (h - e) / f;
                var n = -axis;
                if (t1 > t2) { (t1, t2) = (t2, t1); n = axis; }
                if (t1 > tmin) { tmin = t1; normal = n; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) { distance = 0f; return false; }
            }
            distance = tmin;
            return true;
        }
    }
}
