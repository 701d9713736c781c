/*
 * Runs the XR rig end to end on a simulated headset. Each test gets a reset engine and simulation,
 * a rig built from the prefab's input action asset, and a log listener; Dispose then fails the
 * test if any error or exception was logged. Tests drive the rig in three ways: they perform or
 * cancel named actions in that same asset, they call select enter and exit on the scene's
 * interaction manager, and they step frames. Helper properties reach the camera, the left hand's
 * controller manager and the ray interactors through the rig's getters each time they are read.
 * Teleporting needs a fixed order: perform the mode, run a frame, select, then cancel and run
 * another frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRAREL;
using UnityEngine;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Management;
using Xunit;
using ControllerType = ALRAREL.ALRAREL_XR_Controller.ControllerType;
using LocomotionType = ALRAREL.ALRAREL_XR_Locomotion.LocomotionType;
using Object = UnityEngine.Object;
using Side = ALRAREL.ALRAREL_XR_Hand.Side;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Job 37: the ALRAREL XR rig (005) built as its prefab holds it, on a simulated headset, driven through its input actions
    /// and XRInteractionManager. Every test fails on an error or exception logged while it runs.
    /// </summary>
    [Collection("Engine")]
    public class AlrarelXrRigTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this asset exists before the
        /// resets. The same asset is handed to CreateRig, so actions found by name in the tests are
        /// the ones the rig reads.
        /// </summary>
        private readonly UnityEngine.InputSystem.InputActionAsset _actions = ALRAREL_XR_Prefabs.InputActions();
        private readonly LanlaDor _rig;
        /// <summary>
        /// Messages of errors and exceptions logged while the test runs; Dispose asserts this list
        /// is empty.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public AlrarelXrRigTests()
        {
            // Both resets come first, before the log listener is attached, the resources are
            // registered or the rig is built.
            XRSimulation.Reset();
            Engine.Reset();
            Application.logMessageReceived += OnLog;
            // The resources and prefabs have to be registered before CreateRig builds the rig from
            // them.
            ALRAREL_XR_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab);
            // The headset is connected before the rig exists, which is why the XR loader is
            // already active when a test starts.
            XRSimulation.ConnectHeadset("Oculus Quest 2");
            _rig = ALRAREL_XR_Prefabs.CreateRig(_actions);
            // Two frames let the new rig start up before any test body acts on it.
            Engine.RunFrames(2);
        }

        public void Dispose()
        {
            // The listener is detached before the assertion, because a failing Assert.Empty throws
            // and would otherwise leave the handler on the static event.
            Application.logMessageReceived -= OnLog;
            Assert.Empty(_errors);
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            // Warnings and plain logs are ignored, and only the message is kept, not the stack
            // trace.
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message);
        }

        private Transform Camera => _rig.GetHeadset().GetCamera().transform;
        /// <summary>
        /// Always the left hand's manager; the teleport helpers and the direct-mode check rely on
        /// that side.
        /// </summary>
        private ActionBasedControllerManager Manager => _rig.GetHand(Side.LEFT).GetControllerManager();
        private XRRayInteractor Ray(GameObject interactor) => interactor.GetComponent<XRRayInteractor>();
        /// <summary>
        /// Looks up the scene's XRInteractionManager again on every access.
        /// </summary>
        private XRInteractionManager Interactions => Object.FindObjectOfType<XRInteractionManager>();

        /// <summary>
        /// Vectors count as equal when their distance is below 1e-4.
        /// </summary>
        private static void AssertNear(Vector3 expected, Vector3 actual) =>
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"expected {expected}, was {actual}");

        /// <summary>
        /// The device names decide which controller model each side picks. One frame lets the
        /// connections reach the rig.
        /// </summary>
        private void ConnectControllers()
        {
            XRSimulation.ConnectController(true, "Oculus Touch Controller - Left");
            XRSimulation.ConnectController(false, "Windows MR Controller Right");
            Engine.RunFrame();
        }

        // aims the left teleport ray (teleport mode held for a frame) at an anchor and lets go
        private void TeleportTo(Vector3 position)
        {
            // A new anchor is created on every call, so a second teleport leaves the first anchor
            // in the scene.
            var anchor = new GameObject("Anchor", typeof(TeleportationAnchor)).GetComponent<TeleportationAnchor>();
            anchor.transform.position = position;
            var activate = _actions.FindAction("XRI LeftHand/Teleport Mode Activate");
            // A frame runs after Perform so the teleport ray is in use before it is selected with.
            activate.Perform();
            Engine.RunFrame();
            var ray = Ray(Manager.teleportControllerGameObject);
            // Selection enters and exits in the same frame, standing for aiming and letting go.
            Interactions.SelectEnter(ray, anchor);
            Interactions.SelectExit(ray, anchor);
            activate.Cancel();
            Engine.RunFrame();
        }

        [Fact]
        public void ActivateXRStartsAndStopsTheLoader()
        {
            var xr = XRGeneralSettings.Instance.Manager;
            // The loader is already active here because of the constructor; ActivateXR(false) must
            // clear it at once, while starting again is checked only after two frames.
            Assert.NotNull(xr.activeLoader);

            _rig.ActivateXR(false);
            Assert.Null(xr.activeLoader);
            _rig.ActivateXR(true);
            Engine.RunFrames(2);
            Assert.True(xr.isInitializationComplete);
        }

        [Fact]
        public void ConnectedDevicesAreRoutedAndTheControllerNamePicksItsModel()
        {
            var names = new Dictionary<string, string>();
            // Each listener keeps only the latest name reported for its side.
            _rig.GetController(Side.LEFT).AddListenerOnDeviceManufacturerAndNameUpdated((_, name) => names["left"] = name);
            _rig.GetController(Side.RIGHT).AddListenerOnDeviceManufacturerAndNameUpdated((_, name) => names["right"] = name);

            ConnectControllers();

            Assert.Equal("Oculus Touch Controller - Left", names["left"]);
            Assert.Equal("Windows MR Controller Right", names["right"]);
            Assert.IsType<ALRAREL_XR_ControllerModel_Oculus_Touch>(_rig.GetController(Side.LEFT).GetControllerModel());
            Assert.IsType<ALRAREL_XR_ControllerModel_WMR_MotionController>(_rig.GetController(Side.RIGHT).GetControllerModel());
            Assert.True(_rig.GetController(Side.LEFT).IsPresent());

            // Presence is checked right after the disconnect, with no frame run in between; the
            // right side must stay present.
            XRSimulation.Disconnect(InputDevices.GetDeviceAtXRNode(XRNode.LeftHand));
            Assert.False(_rig.GetController(Side.LEFT).IsPresent());
            Assert.True(_rig.GetController(Side.RIGHT).IsPresent());
        }

        [Fact]
        public void DirectModeSwitchesTheLaserPointerOffAndTheLaserPointerSelectsWithHapticFeedback()
        {
            var controller = _rig.GetController(Side.LEFT);
            var ray = Ray(controller.GetRayInteractorLine().GetGameObject());
            var cube = new GameObject("Cube", typeof(BoxCollider), typeof(XRSimpleInteractable)).GetComponent<XRSimpleInteractable>();

            // In direct mode the direct interactor becomes the manager's base controller, and the
            // laser ray's select is refused.
            controller.SetControllerType(ControllerType.DIRECT);
            var direct = controller.GetAllInteractor().OfType<ALRAREL_XR_DirectInteractor>().Single();
            Assert.True(direct.GetInteractorActive());
            Assert.Same(direct.gameObject, Manager.baseControllerGameObject);
            Assert.False(Interactions.SelectEnter(ray, cube));

            controller.SetControllerType(ControllerType.LASERPOINTER);
            Assert.False(direct.GetInteractorActive());
            Assert.True(Interactions.SelectEnter(ray, cube));
            // Selecting with the laser records a haptic impulse on the ray's controller, compared
            // here as the pair (0.5, 0.1).
            Assert.Equal((0.5f, 0.1f), ray.xrController.lastHapticImpulse.Value);
        }

        [Fact]
        public void ControllerHintsNameTheModelsActionsAndAreRemovedAfterTheirDuration()
        {
            ConnectControllers();
            // The hint lifetime is read from the component itself, so the timing checks below
            // follow it.
            float duration = _rig.GetComponentInChildren<ALRAREL_XR_ControllerHints>().GetDuration();

            _rig.ShowControllerHints();
            Engine.RunFrame();
            var inputs = Object.FindObjectsOfType<ALRAREL_InputField>().Select(i => i.GetInput()).ToList();
            var actions = new[] { Side.LEFT, Side.RIGHT }.SelectMany(side => _rig.GetController(side).GetControllerModel().GetActiveActions());
            // Both lists are sorted, so order does not matter, but counts do: each active action
            // of both models needs exactly one input field naming it.
            Assert.Equal(actions.Select(a => a._inputAction.action.name).OrderBy(n => n), inputs.OrderBy(n => n));

            // This checks both sides of the expiry: at duration minus 0.5 seconds the hints
            // remain, and at duration plus 0.5 seconds they are gone.
            Engine.RunFor(duration - 0.5f);
            Assert.NotEmpty(Object.FindObjectsOfType<ALRAREL_XR_ControllerHintObject>());
            Engine.RunFor(1f);
            Assert.Empty(Object.FindObjectsOfType<ALRAREL_XR_ControllerHintObject>());
        }

        [Fact]
        public void TeleportMovesTheCameraOnlyInTeleportLocomotionAndTheRayCurvesForIt()
        {
            TeleportTo(new Vector3(3f, 0f, 4f));
            // An anchor at (3, 0, 4) puts the camera at (3, 1.6, 4), which is 1.6 above the
            // anchor's height.
            AssertNear(new Vector3(3f, 1.6f, 4f), Camera.position);
            Assert.Equal(XRRayInteractor.LineType.BezierCurve, Ray(Manager.teleportControllerGameObject).lineType);
            Assert.Equal(XRRayInteractor.LineType.StraightLine, Ray(_rig.GetController(Side.LEFT).GetRayInteractorLine().GetGameObject()).lineType);

            _rig.GetLocomotion().SetLocomotionType(LocomotionType.CONTINUOUS);
            // In continuous mode a teleport to the origin changes nothing, so the camera stays at
            // (3, 1.6, 4), and snap turn is disabled.
            TeleportTo(Vector3.zero);
            AssertNear(new Vector3(3f, 1.6f, 4f), Camera.position);
            Assert.False(_rig.GetLocomotion().GetSnapTurnProvider().enabled);
        }

        [Fact]
        public void StepBackMovesTheCameraHalfAMetreBackUnlessTurningAround()
        {
            var stepBack = _actions.FindAction("XRI RightHand/Step Back");
            // No frame is run, so the half-metre step has to take effect inside Perform: z goes
            // from 0 to -0.5.
            stepBack.Perform();
            AssertNear(new Vector3(0f, 1.6f, -0.5f), Camera.position);

            _rig.GetLocomotion().SetBackwardsMode(ALRAREL_XR_Locomotion.BackwardsMode.TURN_AROUND);
            // In turn-around mode a second step leaves the camera where it was, and snap turn's
            // turn-around is enabled.
            stepBack.Perform();
            AssertNear(new Vector3(0f, 1.6f, -0.5f), Camera.position);
            Assert.True(_rig.GetLocomotion().GetSnapTurnProvider().enableTurnAround);
        }

        [Fact]
        public void HomeViewHeldOpensTwoMetresInFrontFiresItsEventsAndFreezesTheHands()
        {
            var controller = _rig.GetController(Side.LEFT);
            controller.SetControllerType(ControllerType.DIRECT);
            var home = controller.GetHomeView();
            var events = new List<string>();
            home.AddListenerOnOpen(() => events.Add("open"));
            home.AddListenerOnClose(() => events.Add("close"));
            // Turning the origin 90 degrees about y turns its forward (0, 0, 1) into (1, 0, 0), so
            // the menu is expected 2 metres along +x from the camera.
            _rig.GetHeadset().GetXROriginGameObject().transform.Rotate(0f, 90f, 0f);
            var menu = _actions.FindAction(ALRAREL_XR_Prefabs.HomeAction);

            // A plain Perform does not open the home view; only one carrying a HoldInteraction
            // does, and a second hold closes it.
            menu.Perform();
            Assert.False(home.IsActivated());
            menu.Perform(null, new HoldInteraction());
            Assert.True(home.IsActivated());
            var content = home.GetGameObject().GetComponentInChildren<ALRAREL_XR_CanvasScaler>().transform;
            AssertNear(Camera.position + Vector3.right * 2f, content.position);
            // While the view is open, the laser ray is active even though the controller is in
            // direct mode, and the left step-back action is disabled. Closing the view restores
            // both.
            Assert.True(controller.GetRayInteractorLine().GetInteractorActive());
            Assert.False(_actions.FindAction("XRI LeftHand/Step Back").enabled);

            menu.Perform(null, new HoldInteraction());
            Assert.False(home.IsActivated());
            // Each event fires once, in the order open, then close.
            Assert.Equal(new[] { "open", "close" }, events);
            Assert.False(controller.GetRayInteractorLine().GetInteractorActive());
            Assert.True(_actions.FindAction("XRI LeftHand/Step Back").enabled);
        }
    }
}
