// Stand-in for XR Plug-in Management (UnityEngine.XR.Management): XRGeneralSettings.Instance.Manager holds the loaders;
// InitializeLoader(Sync) makes the first loader that initializes the active one, Start/StopSubsystems run and stop its
// subsystems, DeinitializeLoader releases them. The one loader here, XRSimulationLoader (NOT Unity API), initializes only
// while a head-mounted device is connected (XRSimulation.ConnectHeadset) and owns an XRDisplaySubsystem.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.XR.Management
{
    /// <summary>
    /// Lacks XRI Management's abstract GetLoadedSubsystem, so a loader's subsystems can't be asked
    /// for through it.
    /// </summary>
    public abstract class XRLoader : ScriptableObject
    {
        public virtual bool Initialize() => true;
        public virtual bool Start() => true;
        public virtual bool Stop() => true;
        public virtual bool Deinitialize() => true;
    }

    public class XRSimulationLoader : XRLoader
    {
        private XRDisplaySubsystem m_Display;

        public override bool Initialize()
        {
            if (InputDevices.GetDeviceAtXRNode(XRNode.Head).isValid) m_Display ??= new XRDisplaySubsystem("Simulated Display");
            return m_Display != null;
        }

        public override bool Start()
        {
            m_Display?.Start();
            return m_Display != null;
        }

        public override bool Stop()
        {
            m_Display?.Stop();
            return m_Display != null;
        }

        public override bool Deinitialize()
        {
            m_Display?.Destroy();
            m_Display = null;
            return true;
        }
    }

    public sealed class XRManagerSettings : ScriptableObject
    {
        [SerializeField] private List<XRLoader> m_Loaders = new List<XRLoader>();
        /// <summary>
        /// Stored only: nothing in this stub initializes or starts a loader at start-up, whereas XR
        /// Plug-in Management does so when automatic loading and running are on.
        /// </summary>
        [SerializeField] private bool m_AutomaticRunning = true;

        public bool automaticRunning { get => m_AutomaticRunning; set => m_AutomaticRunning = value; }
        public IReadOnlyList<XRLoader> activeLoaders => m_Loaders;
        public XRLoader activeLoader { get; private set; }
        public bool isInitializationComplete { get; private set; }

        public bool TryAddLoader(XRLoader loader)
        {
            if (loader == null || m_Loaders.Contains(loader) || activeLoader != null) return false;
            m_Loaders.Add(loader);
            return true;
        }

        // One loader tried per frame, as the coroutine yields between attempts.
        public IEnumerator InitializeLoader()
        {
            if (activeLoader != null)
            {
                Debug.LogWarning("XR Management has already initialized an active loader.");
                yield break;
            }
            foreach (var loader in m_Loaders.ToList())
            {
                if (loader != null && TryInitialize(loader)) yield break;
                yield return null;
            }
        }

        private bool TryInitialize(XRLoader loader)
        {
            if (!loader.Initialize()) return false;
            activeLoader = loader;
            isInitializationComplete = true;
            return true;
        }

        public void StartSubsystems() => activeLoader?.Start();
        public void StopSubsystems() => activeLoader?.Stop();

        public void DeinitializeLoader()
        {
            if (activeLoader == null) return;
            activeLoader.Stop();
            activeLoader.Deinitialize();
            activeLoader = null;
            isInitializationComplete = false;
        }
    }

    public sealed class XRGeneralSettings : ScriptableObject
    {
        private static XRGeneralSettings s_Instance;

        [SerializeField] private XRManagerSettings m_LoaderManagerInstance;

        // The settings asset Unity loads at start-up: here built on first use with one XRSimulationLoader.
        public static XRGeneralSettings Instance
        {
            get
            {
                if (s_Instance) return s_Instance;
                s_Instance = CreateInstance<XRGeneralSettings>();
                s_Instance.m_LoaderManagerInstance = CreateInstance<XRManagerSettings>();
                var loader = CreateInstance<XRSimulationLoader>();
                loader.name = nameof(XRSimulationLoader);
                s_Instance.m_LoaderManagerInstance.TryAddLoader(loader);
                return s_Instance;
            }
        }

        public XRManagerSettings Manager { get => m_LoaderManagerInstance; set => m_LoaderManagerInstance = value; }

        internal static void Reset()
        {
            if (s_Instance && s_Instance.Manager) s_Instance.Manager.DeinitializeLoader();
            s_Instance = null;
        }
    }
}
