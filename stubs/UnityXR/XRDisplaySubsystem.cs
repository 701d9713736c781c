// Stand-in for UnityEngine's SubsystemManager and UnityEngine.XR's XRDisplaySubsystem (Unity XR module): the display
// subsystem is created by the XR loader when it initializes, runs between its Start and Stop, and is gone after the
// loader deinitializes; its display properties are plain settable values (a simulated headset's).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class SubsystemManager
    {
        internal static readonly List<object> s_Instances = new List<object>();

        public static void GetInstances<T>(List<T> instances)
        {
            instances.Clear();
            instances.AddRange(s_Instances.OfType<T>());
        }
    }
}

namespace UnityEngine.XR
{
    public sealed class XRDisplaySubsystemDescriptor
    {
        internal XRDisplaySubsystemDescriptor(string id) { this.id = id; }
        public string id { get; }
    }

    public class XRDisplaySubsystem
    {
        public enum ReprojectionMode { Unspecified }
        public enum TextureLayout { Texture2DArray = 1 }

        internal XRDisplaySubsystem(string id)
        {
            subsystemDescriptor = new XRDisplaySubsystemDescriptor(id);
            SubsystemManager.s_Instances.Add(this);
        }

        public XRDisplaySubsystemDescriptor subsystemDescriptor { get; }
        public bool running { get; private set; }
        public float refreshRate { get; set; } = 90f;
        public bool contentProtectionEnabled { get; set; }
        public bool displayOpaque { get; set; } = true;
        public ReprojectionMode reprojectionMode { get; set; } = ReprojectionMode.Unspecified;
        public bool sRGB { get; set; } = true;
        public TextureLayout textureLayout { get; set; } = TextureLayout.Texture2DArray;
        public float zNear { get; set; } = 0.1f;
        public float zFar { get; set; } = 1000f;

        public bool TryGetDisplayRefreshRate(out float refreshRate)
        {
            refreshRate = running ? this.refreshRate : 0f;
            return running;
        }

        public void Start() => running = true;
        public void Stop() => running = false;

        public void Destroy()
        {
            running = false;
            SubsystemManager.s_Instances.Remove(this);
        }
    }
}
