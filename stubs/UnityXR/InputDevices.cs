// Stand-in for UnityEngine.XR's input devices (Unity XR module): InputDevices lists the connected devices and raises
// deviceConnected/deviceDisconnected; an InputDevice answers its name, characteristics and the feature values last set
// for it. No hardware here: the host or a test connects simulated devices and sets their values through XRSimulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.XR
{
    [Flags]
    public enum InputDeviceCharacteristics : uint
    {
        None = 0, HeadMounted = 1, Camera = 2, HeldInHand = 4, HandTracking = 8, EyeTracking = 16, TrackedDevice = 32,
        Controller = 64, TrackingReference = 128, Left = 256, Right = 512, Simulated6DOF = 1024
    }

    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand, GameController, TrackingReference, HardwareTracker }

    public readonly struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string usageName) { name = usageName; }
        public string name { get; }
    }

    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<bool> isTracked = new InputFeatureUsage<bool>("IsTracked");
        public static readonly InputFeatureUsage<bool> userPresence = new InputFeatureUsage<bool>("UserPresence");
        public static readonly InputFeatureUsage<bool> primaryButton = new InputFeatureUsage<bool>("PrimaryButton");
        public static readonly InputFeatureUsage<bool> primaryTouch = new InputFeatureUsage<bool>("PrimaryTouch");
        public static readonly InputFeatureUsage<bool> secondaryButton = new InputFeatureUsage<bool>("SecondaryButton");
        public static readonly InputFeatureUsage<bool> secondaryTouch = new InputFeatureUsage<bool>("SecondaryTouch");
        public static readonly InputFeatureUsage<bool> gripButton = new InputFeatureUsage<bool>("GripButton");
        public static readonly InputFeatureUsage<bool> triggerButton = new InputFeatureUsage<bool>("TriggerButton");
        public static readonly InputFeatureUsage<bool> menuButton = new InputFeatureUsage<bool>("MenuButton");
        public static readonly InputFeatureUsage<bool> primary2DAxisClick = new InputFeatureUsage<bool>("Primary2DAxisClick");
        public static readonly InputFeatureUsage<bool> primary2DAxisTouch = new InputFeatureUsage<bool>("Primary2DAxisTouch");
        public static readonly InputFeatureUsage<float> trigger = new InputFeatureUsage<float>("Trigger");
        public static readonly InputFeatureUsage<float> grip = new InputFeatureUsage<float>("Grip");
        public static readonly InputFeatureUsage<Vector2> primary2DAxis = new InputFeatureUsage<Vector2>("Primary2DAxis");
        public static readonly InputFeatureUsage<Vector3> devicePosition = new InputFeatureUsage<Vector3>("DevicePosition");
        public static readonly InputFeatureUsage<Quaternion> deviceRotation = new InputFeatureUsage<Quaternion>("DeviceRotation");
    }

    public readonly struct InputDevice : IEquatable<InputDevice>
    {
        internal sealed class State
        {
            internal string Name, Manufacturer;
            internal InputDeviceCharacteristics Characteristics;
            internal bool Connected = true;
            internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            internal (float amplitude, float duration)? LastHaptic;
        }

        internal readonly State m_State;

        internal InputDevice(State state) { m_State = state; }

        public bool isValid => m_State != null && m_State.Connected;
        public string name => m_State?.Name;
        public string manufacturer => m_State?.Manufacturer;
        public InputDeviceCharacteristics characteristics => m_State?.Characteristics ?? InputDeviceCharacteristics.None;

        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value) => TryGet(usage.name, out value);
        public bool TryGetFeatureValue(InputFeatureUsage<float> usage, out float value) => TryGet(usage.name, out value);
        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value) => TryGet(usage.name, out value);
        public bool TryGetFeatureValue(InputFeatureUsage<Vector3> usage, out Vector3 value) => TryGet(usage.name, out value);
        public bool TryGetFeatureValue(InputFeatureUsage<Quaternion> usage, out Quaternion value) => TryGet(usage.name, out value);

        private bool TryGet<T>(string usage, out T value)
        {
            value = default;
            if (!isValid || !m_State.Values.TryGetValue(usage, out var stored)) return false;
            value = (T)stored;
            return true;
        }

        public bool SendHapticImpulse(uint channel, float amplitude, float duration = 1f)
        {
            if (!isValid) return false;
            m_State.LastHaptic = (Mathf.Clamp01(amplitude), duration);
            return true;
        }

        public bool Equals(InputDevice other) => ReferenceEquals(m_State, other.m_State);
        public override bool Equals(object obj) => obj is InputDevice other && Equals(other);
        public override int GetHashCode() => m_State?.GetHashCode() ?? 0;
        public static bool operator ==(InputDevice a, InputDevice b) => a.Equals(b);
        public static bool operator !=(InputDevice a, InputDevice b) => !a.Equals(b);
    }

    public static class InputDevices
    {
        internal static readonly List<InputDevice> s_Connected = new List<InputDevice>();

        public static event Action<InputDevice> deviceConnected;
        public static event Action<InputDevice> deviceDisconnected;
        public static event Action<InputDevice> deviceConfigChanged;

        public static void GetDevices(List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            inputDevices.AddRange(s_Connected);
        }

        public static void GetDevicesWithCharacteristics(InputDeviceCharacteristics desiredCharacteristics, List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            inputDevices.AddRange(s_Connected.Where(d => (d.characteristics & desiredCharacteristics) == desiredCharacteristics));
        }

        public static InputDevice GetDeviceAtXRNode(XRNode node)
        {
            var wanted = node switch
            {
                XRNode.Head or XRNode.CenterEye or XRNode.LeftEye or XRNode.RightEye => InputDeviceCharacteristics.HeadMounted,
                XRNode.LeftHand => InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Left,
                XRNode.RightHand => InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Right,
                XRNode.GameController => InputDeviceCharacteristics.Controller,
                _ => InputDeviceCharacteristics.TrackingReference
            };
            return s_Connected.FirstOrDefault(d => (d.characteristics & wanted) == wanted);
        }

        internal static void Add(InputDevice device)
        {
            s_Connected.Add(device);
            deviceConnected?.Invoke(device);
        }

        internal static void Remove(InputDevice device)
        {
            if (!s_Connected.Remove(device)) return;
            device.m_State.Connected = false;
            deviceDisconnected?.Invoke(device);
        }

        internal static void Reset()
        {
            foreach (var device in s_Connected) device.m_State.Connected = false;
            s_Connected.Clear();
            deviceConnected = deviceDisconnected = deviceConfigChanged = null;
        }
    }
}
