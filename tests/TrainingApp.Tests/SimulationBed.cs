using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Host.Scenes;
using Zallabex.TrainingApp.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace TrainingApp.Tests
{
    /// <summary>
    /// A simulation scene as the host builds it, loaded under a parent container that binds what the Main scene gives
    /// it: the device configuration, the axis repository (in memory: the device setups a test pushes), the axis target
    /// listener, the foot-pedal commands, the AR mode (off), the current sub-step's simulation setup and what the table
    /// configuration takes; and Main's event system (the view camera's controller asks it where the pointer is).
    /// Logged errors fail the test.
    /// </summary>
    internal sealed class SimulationBed : IAxisRepository, IAxisTargetStateListener, IControllerWarlock, IARSimulationService, IDisposable
    {
        /// <summary>
        /// The last target state reported for each device key; a later report overwrites an earlier
        /// one.
        /// </summary>
        internal readonly Dictionary<string, AxisTargetState> TargetStates = new Dictionary<string, AxisTargetState>();
        /// <summary>
        /// One subject per device, made on first use by either a push or a subscription. A scene
        /// that subscribes before the test pushes still gets the setup.
        /// </summary>
        private readonly Dictionary<string, ReplaySubject<IDeviceAxisSetup>> _setups = new Dictionary<string, ReplaySubject<IDeviceAxisSetup>>();
        private readonly CurrentEntityService<WorkflowSubStepSimulationSetup> _subStep = new CurrentEntityService<WorkflowSubStepSimulationSetup>();
        /// <summary>
        /// A buffer of one, so a subscriber that comes after SelectSubStep still receives the
        /// current setup.
        /// </summary>
        private readonly ReplaySubject<WorkflowSubStepSimulationSetup> _subStepSetup = new ReplaySubject<WorkflowSubStepSimulationSetup>(1);
        private readonly List<string> _errors = new List<string>();

        internal SimulationBed(string scene = BiplaneSimulationScene.Name, string tableType = "siemens")
        {
            // The engine is reset before the three builders are registered, so any of the three
            // scene names can be passed in.
            Engine.Reset();
            // Hooked before the scene loads, so errors logged while it builds also fail the test.
            Application.logMessageReceived += OnLog;
            Engine.RegisterSceneBuilder(BiplaneSimulationScene.Name, BiplaneSimulationScene.Build);
            Engine.RegisterSceneBuilder(CeilingSimulationScene.Name, CeilingSimulationScene.Build);
            Engine.RegisterSceneBuilder(MultitomRaxSimulationScene.Name, MultitomRaxSimulationScene.Build);
            var parent = new DiContainer();
            // Both table types are offered, and tableType chooses the current one.
            parent.BindInstance(new CurrentDeviceConfiguration { tableType = new[] { "siemens", "magnus" }, currentTableType = tableType });
            parent.Bind<IAxisRepository>().FromInstance(this);
            parent.Bind<IAxisTargetStateListener>().FromInstance(this);
            parent.Bind<IControllerWarlock>().FromInstance(this);
            parent.Bind<IARSimulationService>().FromInstance(this);
            parent.Bind<ICurrentEntityProvider<WorkflowSubStepSimulationSetup>>().FromInstance(_subStep);
            parent.Bind<IObservable<WorkflowSubStepSimulationSetup>>().FromInstance(_subStepSetup);
            parent.Bind<IConfigurationService>().To<ConfigurationService>().AsSingle();
            parent.Bind<IGameObjectWrapper>().To<GameObjectWrapper>().AsSingle();
            parent.Bind<IProgressReporterService>().To<ProgressReportingService>().AsSingle();
            parent.Bind<IAddressableSceneLoader>().To<AddressableSceneLoader>().AsSingle();
            // The SceneContexts are looked up when this is resolved, so it finds those the loaded
            // scene has made.
            parent.Bind<SceneContext>().FromMethodMultiple(_ => Object.FindObjectsOfType<SceneContext>());
            // This is static and set before LoadScene, so the scene's context is built under this
            // parent.
            SceneContext.ParentContainers = new[] { parent };
            SceneManager.LoadScene(scene);
            // LoadScene takes effect on a later frame. Two frames let the scene load and install
            // before the test touches it.
            Engine.RunFrames(2);
            // This is made after the load, because a single-mode LoadScene destroys objects that
            // belong to the scene it replaces.
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        }

        /// <summary>
        /// No foot-pedal command is ever raised; handlers are dropped.
        /// </summary>
        public event Action<BiplaneSystemPosition> Command { add { } remove { } }

        // The app's AR mode, never switched on here.
        public event Action<bool> ARModeChanged { add { } remove { } }
        public event Action<bool> ARContentHidden { add { } remove { } }
        public bool CurrentARMode => false;
        public void EnableAR() { }
        public void DisableAR() { }
        public void HideAR() { }
        public void ShowAR() { }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            // Checked when the test's using block ends, after the test's own asserts.
            Assert.Empty(_errors);
        }

        public IObservable<IDeviceAxisSetup> GetDeviceAxisSetup(string device) => Setup(device);

        public void UpdateTargetState(string device, AxisTargetState state) => TargetStates[device] = state;

        /// <summary>
        /// First throws if no component has that name. If several do, which one is found depends on
        /// FindObjectsOfType's order.
        /// </summary>
        internal static T Find<T>(string name) where T : Component =>
            Object.FindObjectsOfType<T>().First(c => c.name == name);

        // The device setup the repository gives (as the product's axes.json would).
        internal void Push(string device, params IVirtualAxis[] axes) =>
            Setup(device).OnNext(new DeviceSetup(device, axes));

        // The current sub-step's simulation setup: its system position and the lock states of its controls.
        internal void SelectSubStep(string systemPosition, params WorkflowSimulationControl[] controls)
        {
            var setup = new WorkflowSubStepSimulationSetup(LockState.Unlocked, LockState.Unlocked, controls,
                                                           Array.Empty<WorkflowSimulatedDevice>(), systemPosition);
            _subStep.Select(setup);
            _subStepSetup.OnNext(setup);
        }

        // A touch put down on the panel's joystick, moved by the given pixels and held there, then lifted.
        internal static void DragStick(string name, Vector2 pixels, float seconds)
        {
            Vector2 start = Find<Camera>("TouchCamera").WorldToScreenPoint(Find<Component>(name).transform.position);
            // The press gets a frame on its own, so it lands on the stick before the pointer
            // moves.
            Engine.SetMouse(start, true);
            Engine.RunFrame();
            Engine.SetMouse(start + pixels, true);
            Engine.RunFor(seconds);
            Engine.SetMouse(start + pixels, false);
            // A frame for the release to be processed.
            Engine.RunFrame();
        }

        /// <summary>
        /// With a buffer of one, a late subscriber still receives the last setup pushed.
        /// </summary>
        private ReplaySubject<IDeviceAxisSetup> Setup(string device) =>
            _setups.TryGetValue(device, out var subject) ? subject : _setups[device] = new ReplaySubject<IDeviceAxisSetup>(1);

        private void OnLog(string message, string stackTrace, LogType type)
        {
            // Warnings and plain logs are not collected.
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message);
        }

        private sealed class DeviceSetup : IDeviceAxisSetup
        {
            private readonly IVirtualAxis[] _axes;

            internal DeviceSetup(string key, IVirtualAxis[] axes)
            {
                Key = key;
                _axes = axes;
            }

            public string Key { get; }
            public DeviceResetBehavior ResetBehavior => DeviceResetBehavior.None;
            public IEnumerable<IRotationAxis> RotationAxes => _axes.OfType<IRotationAxis>();
            public IEnumerable<ITranslationAxis> TranslationAxes => _axes.OfType<ITranslationAxis>();
            /// <summary>
            /// Anything that is neither a rotation nor a translation axis, so each axis lands in
            /// exactly one of the three lists.
            /// </summary>
            public IEnumerable<IVirtualAxis> VirtualAxes => _axes.Where(a => !(a is IRotationAxis) && !(a is ITranslationAxis));
        }
    }
}
