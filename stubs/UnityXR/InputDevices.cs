// Stand-in for UnityEngine.XR's input devices (Unity XR module): InputDevices lists the connected devices and raises
// deviceConnected/deviceDisconnected; an InputDevice answers its name and characteristics (a simulated device reports
// no feature values). No hardware here: the host or a test connects simulated devices through XRSimulation.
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

    /// <summary>
    /// Unity's XRNode also has TrackingReference and HardwareTracker; this stub has neither.
    /// </summary>
    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand, GameController }

    public readonly struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string usageName) { name = usageName; }
        public string name { get; }
    }

    /// <summary>
    /// Only primary2DAxis is defined in this stub; Unity's CommonUsages also holds other usages,
    /// such as trigger, grip and the buttons.
    /// </summary>
    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<Vector2> primary2DAxis = new InputFeatureUsage<Vector2>("Primary2DAxis");
    }

    public readonly struct InputDevice : IEquatable<InputDevice>
    {
        internal sealed class State
        {
            internal string Name, Manufacturer;
            internal InputDeviceCharacteristics Characteristics;
            internal bool Connected = true;
        }

        internal readonly State m_State;

        internal InputDevice(State state) { m_State = state; }

        public bool isValid => m_State != null && m_State.Connected;
        public string name => m_State?.Name;
        public string manufacturer => m_State?.Manufacturer;
        public InputDeviceCharacteristics characteristics => m_State?.Characteristics ?? InputDeviceCharacteristics.None;

        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value) => NoValue(out value);
        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value) => NoValue(out value);

        private static bool NoValue<T>(out T value)
        {
            value = default;
            return false;
        }

        public bool Equals(InputDevice other) => ReferenceEquals(m_State, other.m_State);
        public override bool Equals(object obj) => obj is InputDevice other && Equals(other);
        public override int GetHashCode() => m_State?.GetHashCode() ?? 0;
    }

    public static class InputDevices
    {
        internal static readonly List<InputDevice> s_Connected = new List<InputDevice>();

        public static event Action<InputDevice> deviceConnected;
        public static event Action<InputDevice> deviceDisconnected;
        /// <summary>
        /// Nothing in this stub raises this event; Unity raises it when a connected device's
        /// configuration changes.
        /// </summary>
        public static event Action<InputDevice> deviceConfigChanged;

        public static void GetDevices(List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            inputDevices.AddRange(s_Connected);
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
