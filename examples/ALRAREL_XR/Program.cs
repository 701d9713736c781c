// The ALRAREL XR rig (005) on the XR stand-ins: builds the rig, connects a simulated headset and two controllers, drives
// it through their input actions and XRInteractionManager, and prints what the rig did (its own log goes to stderr).
using System;
using System.Linq;
using ALRAREL;
using UnityEngine;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Management;
using Object = UnityEngine.Object;
using Side = ALRAREL.ALRAREL_XR_Hand.Side;

// Prefab builders and resources are registered before the input actions and the rig are created.
ALRAREL_XR_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab);
var actions = ALRAREL_XR_Prefabs.InputActions();
// The headset connects before the rig is built, while the controllers connect only after the
// frames have run and XR has been read.
XRSimulation.ConnectHeadset("Oculus Quest 2");
var rig = ALRAREL_XR_Prefabs.CreateRig(actions);
var left = rig.GetController(Side.LEFT);
// The listeners are attached before the frames and the controller connections, so the name and
// model updates that follow get printed.
rig.GetHeadset().AddListenerOnDeviceManufacturerAndNameUpdated((_, name) => Console.WriteLine($"headset: {name}"));
foreach (var side in new[] { Side.LEFT, Side.RIGHT })
    rig.GetController(side).AddListenerOnControllerModelChanged(model => Console.WriteLine($"{side} controller: model {model}"));
Engine.RunFrames(2);
var xr = XRGeneralSettings.Instance.Manager;
Console.WriteLine($"XR started: loader {xr.activeLoader?.name}");
XRSimulation.ConnectController(true, "Oculus Touch Controller - Left");
XRSimulation.ConnectController(false, "Windows MR Controller Right");

var interactions = Object.FindObjectOfType<XRInteractionManager>();
var ray = left.GetRayInteractorLine().GetGameObject().GetComponent<XRRayInteractor>();
var cube = new GameObject("Cube", typeof(BoxCollider), typeof(XRSimpleInteractable)).GetComponent<XRSimpleInteractable>();
// The manager reports whether the selection happened, and the controller's last haptic impulse
// shows the feedback the selection produced.
Console.WriteLine($"laser pointer selects the cube: {interactions.SelectEnter(ray, cube)}, haptic impulse {ray.xrController.lastHapticImpulse}");
interactions.SelectExit(ray, cube);
// Switches the left controller to direct mode; the printout then compares the ray interactor with
// the single direct interactor.
left.SetControllerType(ALRAREL_XR_Controller.ControllerType.DIRECT);
var direct = left.GetAllInteractor().OfType<ALRAREL_XR_DirectInteractor>().Single();
Console.WriteLine($"direct mode: ray active {left.GetRayInteractorLine().GetInteractorActive()}, direct active {direct.GetInteractorActive()}");

rig.ShowControllerHints();
Engine.RunFrame();
Console.WriteLine($"controller hints: {string.Join(", ", Object.FindObjectsOfType<ALRAREL_XR_ControllerHintObject>().Select(h => h.name))}");
// Five seconds of frames, then a count of the hint objects still present.
Engine.RunFor(5f);
Console.WriteLine($"controller hints after 5 s: {Object.FindObjectsOfType<ALRAREL_XR_ControllerHintObject>().Length}");

var camera = rig.GetHeadset().GetCamera().transform;
var teleportRay = rig.GetHand(Side.LEFT).GetControllerManager().teleportControllerGameObject.GetComponent<XRRayInteractor>();
var anchor = new GameObject("Anchor", typeof(TeleportationAnchor)).GetComponent<TeleportationAnchor>();
anchor.transform.position = new Vector3(3f, 0f, 4f);
void Teleport()
{
    var activate = actions.FindAction("XRI LeftHand/Teleport Mode Activate");
    activate.Perform();
    Engine.RunFrame();
    // If the ray does not hover the anchor, the printed line says so instead of showing the haptic
    // values.
    var hovered = interactions.HoverEnter(teleportRay, anchor);
    var onEntering = teleportRay.xrController.lastHapticImpulse;
    interactions.SelectEnter(teleportRay, anchor);
    interactions.SelectExit(teleportRay, anchor);
    interactions.HoverExit(teleportRay, anchor);
    Engine.RunFor(0.2f);
    var onLeaving = teleportRay.xrController.lastHapticImpulse;
    activate.Cancel();
    Engine.RunFrame();
    Console.WriteLine($"teleport ({rig.GetLocomotion().GetLocomotionType()}): camera at {camera.position}; " +
                      (hovered ? $"haptic impulse on entering the target {onEntering}, on leaving it {onLeaving}" : "target not hovered"));
}
Teleport();
Console.WriteLine($"ray lines: interact {ray.lineType}, teleport {teleportRay.lineType}");
// The second teleport runs with continuous locomotion and the anchor at the origin, for comparison
// with the first.
rig.GetLocomotion().SetLocomotionType(ALRAREL_XR_Locomotion.LocomotionType.CONTINUOUS);
anchor.transform.position = Vector3.zero;
Teleport();
// Step Back is performed after teleport mode has been cancelled, and the camera position is
// printed again.
actions.FindAction("XRI LeftHand/Step Back").Perform();
Console.WriteLine($"step back: camera at {camera.position}");

var home = left.GetHomeView();
home.AddListenerOnOpen(() => Console.WriteLine("home view opened"));
home.AddListenerOnClose(() => Console.WriteLine("home view closed"));
var menu = actions.FindAction(ALRAREL_XR_Prefabs.HomeAction);
// The home action is performed as a hold; after Cancel, a second hold shows the state of the left
// laser pointer again.
menu.Perform(null, new HoldInteraction());
var content = home.GetGameObject().GetComponentInChildren<ALRAREL_XR_CanvasScaler>().transform;
// The distance is printed with one decimal, for example 1.2 m.
Console.WriteLine($"home view at {content.position}, {Vector3.Distance(content.position, camera.position):0.0} m in front; left laser pointer {left.GetRayInteractorLine().GetInteractorActive()}");
menu.Cancel();
menu.Perform(null, new HoldInteraction());
Console.WriteLine($"left laser pointer {left.GetRayInteractorLine().GetInteractorActive()} (direct mode again)");

// XR is stopped last; a null active loader is printed as 'none'.
rig.ActivateXR(false);
Console.WriteLine($"XR stopped: loader {xr.activeLoader?.name ?? "none"}");
