// Stand-in for Cinemachine (Unity package): virtual cameras hold priority, follow/look-at targets, orbits and axis
// values; the free-look camera integrates its axes' input each frame. A tracked dolly places its own object (the Camera
// beside it) on its path, an open polyline through the path's waypoints; no other camera is driven (no CinemachineBrain).
using System;
using UnityEngine;

namespace Cinemachine
{
    public sealed class AxisStatePropertyAttribute : PropertyAttribute
    {
    }

    // An input axis: Update moves Value by the input (the named Input axis when set, else m_InputAxisValue) times
    // m_MaxSpeed per second, wrapped or clamped to [m_MinValue, m_MaxValue] (no acceleration or deceleration).
    [Serializable]
    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
        public float m_AccelTime;
        public float m_DecelTime;
        public string m_InputAxisName;
        public float m_InputAxisValue;
        public bool m_InvertInput;
        public float m_MinValue;
        public float m_MaxValue;
        public bool m_Wrap;

        public AxisState(float minValue, float maxValue, bool wrap, bool rangeLocked, float maxSpeed, float accelTime, float decelTime,
            string name, bool invert)
        {
            Value = (minValue + maxValue) / 2f;
            m_MinValue = minValue;
            m_MaxValue = maxValue;
            m_Wrap = wrap;
            m_MaxSpeed = maxSpeed;
            m_AccelTime = accelTime;
            m_DecelTime = decelTime;
            m_InputAxisName = name;
            m_InputAxisValue = 0f;
            m_InvertInput = invert;
        }

        public bool Update(float deltaTime)
        {
            if (!string.IsNullOrEmpty(m_InputAxisName)) m_InputAxisValue = Input.GetAxis(m_InputAxisName);
            var input = m_InvertInput ? -m_InputAxisValue : m_InputAxisValue;
            if (input == 0f || deltaTime <= 0f) return false;
            var value = Value + input * m_MaxSpeed * deltaTime;
            var range = m_MaxValue - m_MinValue;
            if (m_Wrap && range > 0f) value -= range * (float)Math.Floor((value - m_MinValue) / range);
            else value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
            var changed = value != Value;
            Value = value;
            return changed;
        }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] private Transform m_Follow;
        [SerializeField] private Transform m_LookAt;
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }
    }

    // The body and aim stages of a virtual camera: components on the camera's object or below it.
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public sealed class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>(true);
    }

    public sealed class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        [Serializable]
        public struct Orbit
        {
            public float m_Height;
            public float m_Radius;

            public Orbit(float height, float radius)
            {
                m_Height = height;
                m_Radius = radius;
            }
        }

        public AxisState m_XAxis = new AxisState(-180f, 180f, true, false, 300f, 0.1f, 0.1f, "Mouse X", true);
        public AxisState m_YAxis = new AxisState(0f, 1f, false, true, 2f, 0.2f, 0.1f, "Mouse Y", false);

        // top, middle, bottom rig
        public Orbit[] m_Orbits = { new Orbit(4.5f, 1.75f), new Orbit(2.5f, 3f), new Orbit(0.4f, 1.3f) };

        private void LateUpdate()
        {
            m_XAxis.Update(Time.deltaTime);
            m_YAxis.Update(Time.deltaTime);
        }
    }

    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public enum PositionUnits { PathUnits, Distance }

        public abstract float PathLength { get; }
        public abstract bool Looped { get; }

        // The world position at that distance along the path, clamped to its ends.
        internal abstract Vector3 PositionAt(float distance);
    }

    // Straight segments from waypoint to waypoint (positions local to the path's transform); PathLength is their length.
    public sealed class CinemachinePath : CinemachinePathBase
    {
        [Serializable]
        public struct Waypoint
        {
            public Vector3 position;
        }

        public Waypoint[] m_Waypoints;

        public override float PathLength
        {
            get
            {
                var length = 0f;
                for (var i = 1; i < m_Waypoints.Length; i++) length += Vector3.Distance(m_Waypoints[i - 1].position, m_Waypoints[i].position);
                return length;
            }
        }

        public override bool Looped => false;

        internal override Vector3 PositionAt(float distance)
        {
            for (var i = 1; i < m_Waypoints.Length; i++)
            {
                var (from, to) = (m_Waypoints[i - 1].position, m_Waypoints[i].position);
                var segment = Vector3.Distance(from, to);
                if (distance <= segment || i == m_Waypoints.Length - 1)
                    return transform.TransformPoint(Vector3.Lerp(from, to, distance / segment));
                distance -= segment;
            }
            return transform.TransformPoint(m_Waypoints[0].position);
        }
    }

    // Moves the virtual camera's object to m_PathPosition (distance units) along the path each frame.
    public sealed class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public CinemachinePathBase m_Path;
        public float m_PathPosition;
        public CinemachinePathBase.PositionUnits m_PositionUnits = CinemachinePathBase.PositionUnits.PathUnits;

        private void LateUpdate()
        {
            transform.position = m_Path.PositionAt(m_PathPosition);
        }
    }
}
