// Stand-in for Cinemachine (Unity package): virtual cameras hold priority, follow/look-at targets, orbits and axis
// values; the free-look camera integrates its axes' input each frame. No camera is driven (no CinemachineBrain).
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
    }

    public sealed class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public CinemachinePathBase m_Path;
        public float m_PathPosition;
        public CinemachinePathBase.PositionUnits m_PositionUnits = CinemachinePathBase.PositionUnits.PathUnits;
    }
}
