// Stand-in for AR Foundation (UnityEngine.XR.ARFoundation): the session origin with its camera, the camera background
// (nothing drawn), and the plane manager, which keeps the detected planes and raises planesChanged. No camera feed is
// read here: the host or a test reports a detected plane (ARPlaneManager.AddDetectedPlane, NOT AR Foundation API); a
// plane is a GameObject below the manager with an ARPlane and a flat BoxCollider of its size, as the default plane
// prefab's collider lets raycasts hit it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.XR.ARFoundation
{
    public class ARSessionOrigin : MonoBehaviour
    {
        [SerializeField] private Camera m_Camera;

        public Camera camera
        {
            get => m_Camera ? m_Camera : (m_Camera = GetComponentInChildren<Camera>(true));
            set => m_Camera = value;
        }
    }

    [RequireComponent(typeof(Camera))]
    public class ARCameraBackground : MonoBehaviour
    {
    }

    public class ARPlane : MonoBehaviour
    {
        [SerializeField] private Vector2 m_Size;

        public Vector2 size { get => m_Size; internal set => m_Size = value; }
    }

    public readonly struct ARPlanesChangedEventArgs
    {
        public ARPlanesChangedEventArgs(List<ARPlane> added, List<ARPlane> updated, List<ARPlane> removed)
        {
            this.added = added;
            this.updated = updated;
            this.removed = removed;
        }

        public List<ARPlane> added { get; }
        public List<ARPlane> updated { get; }
        public List<ARPlane> removed { get; }
    }

    public readonly struct TrackableCollection<TTrackable> : IEnumerable<TTrackable>
    {
        private readonly List<TTrackable> m_Trackables;

        internal TrackableCollection(List<TTrackable> trackables) { m_Trackables = trackables; }

        public int count => m_Trackables?.Count ?? 0;
        public IEnumerator<TTrackable> GetEnumerator() => (m_Trackables ?? new List<TTrackable>()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ARPlaneManager : MonoBehaviour
    {
        private readonly List<ARPlane> m_Planes = new List<ARPlane>();

        public event Action<ARPlanesChangedEventArgs> planesChanged;

        public TrackableCollection<ARPlane> trackables
        {
            get
            {
                m_Planes.RemoveAll(p => !p);
                return new TrackableCollection<ARPlane>(m_Planes);
            }
        }

        // Hook: the device found a plane with this pose and size (metres); null while the manager is not running.
        public ARPlane AddDetectedPlane(Vector3 position, Quaternion rotation, Vector2 size)
        {
            if (!isActiveAndEnabled) return null;
            var go = new GameObject("ARPlane " + (m_Planes.Count + 1));
            go.transform.SetParent(transform, false);
            go.transform.SetPositionAndRotation(position, rotation);
            var plane = go.AddComponent<ARPlane>();
            plane.size = size;
            go.AddComponent<BoxCollider>().size = new Vector3(size.x, 0f, size.y);
            m_Planes.Add(plane);
            planesChanged?.Invoke(new ARPlanesChangedEventArgs(new List<ARPlane> { plane }, new List<ARPlane>(), new List<ARPlane>()));
            return plane;
        }
    }
}
