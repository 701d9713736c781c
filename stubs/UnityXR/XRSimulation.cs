// The host's and tests' hook into the XR stand-ins (NOT Unity API): connects and disconnects simulated XR devices
// (InputDevices then lists them and raises deviceConnected/deviceDisconnected) and resets all XR state for a new run.
using UnityEngine.XR.Management;

namespace UnityEngine.XR
{
    public static class XRSimulation
    {
        public static InputDevice Connect(string name, InputDeviceCharacteristics characteristics, string manufacturer = "Simulated")
        {
            var device = new InputDevice(new InputDevice.State { Name = name, Manufacturer = manufacturer, Characteristics = characteristics });
            InputDevices.Add(device);
            return device;
        }

        public static InputDevice ConnectHeadset(string name = "Simulated HMD") =>
            Connect(name, InputDeviceCharacteristics.HeadMounted | InputDeviceCharacteristics.TrackedDevice);

        public static InputDevice ConnectController(bool left, string name = null) =>
            Connect(name ?? (left ? "Simulated Controller Left" : "Simulated Controller Right"),
                InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.TrackedDevice | InputDeviceCharacteristics.Controller |
                (left ? InputDeviceCharacteristics.Left : InputDeviceCharacteristics.Right));

        public static void Disconnect(InputDevice device) => InputDevices.Remove(device);

        // Disconnects every device (without events), drops the device event listeners, deinitializes the XR loader and
        // forgets the settings; call it beside Engine.Reset.
        public static void Reset()
        {
            XRGeneralSettings.Reset();
            SubsystemManager.s_Instances.Clear();
            InputDevices.Reset();
        }
    }
}
