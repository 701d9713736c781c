// Stands in for the XR rig's prefab assets (not Unity code): RegisterResources hands the host the prefabs the rig loads from
// Resources (controller models, the controller hint, reticles) with the components and children the code looks up;
// CreateRig builds the XR rig as its prefab holds it, with its fields set as in the inspector, and wakes it.
// The example and the tests build the rig with them.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using Unity.XR.CoreUtils;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.XR.Interaction.Toolkit.UI;
using Object = UnityEngine.Object;

namespace ALRAREL
{
    public static class ALRAREL_XR_Prefabs
    {
        /// <summary>
        /// CreateRig resolves the home view's open-close action by this path, so it must name a map
        /// and action that InputActions adds.
        /// </summary>
        public const string HomeAction = "XRI LeftHand Interaction/Menu";

        // e.g. ALRAREL_XR_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab)
        public static void RegisterResources(Action<string, Func<Object>> register, Func<string, Action<GameObject>, GameObject> createPrefab)
        {
            // Keys are Resources paths; the three reticle paths share one builder.
            var prefabs = new Dictionary<string, Action<GameObject>>
            {
                ["Prefabs/ControllerHint"] = ControllerHint,
                ["Reticles/DefaultReticlePrefab"] = Reticle,
                ["Reticles/TeleportationReticleValidPrefab"] = Reticle,
                ["Reticles/TeleportationReticleInvalidPrefab"] = Reticle
            };
            // Each ControllerType member adds one path per controller model, ending in the
            // member's name followed by Controller; the foreach variable is fresh on each
            // iteration, so each lambda keeps its own side.
            foreach (ControllerType side in Enum.GetValues(typeof(ControllerType)))
            {
                string name = $"/{side}Controller";
                // Of the five model paths, two use the eleven-part builder and three use the
                // button-list builder with one of two model types T.
                prefabs["ControllerModels/WMR/MotionController650A" + name] = go => WindowsMixedReality(go, side);
                prefabs["ControllerModels/HTC/Vive" + name] = go => WindowsMixedReality(go, side);
                prefabs["ControllerModels/Oculus/Oculus Touch for Quest & Rift S" + name] = go => OculusTouch<ALRAREL_XR_ControllerModel_Oculus_Touch>(go, side);
                prefabs["ControllerModels/HTC/Focus3" + name] = go => OculusTouch<ALRAREL_XR_ControllerModel_Oculus_Touch>(go, side);
                prefabs["ControllerModels/Oculus/Oculus Touch for Quest 2" + name] = go => OculusTouch<ALRAREL_XR_ControllerModel_Oculus_Touch_2>(go, side);
            }
            // The prefab is named after the text following the last slash, so
            // "Reticles/DefaultReticlePrefab" gives "DefaultReticlePrefab" and each controller
            // prefab is named by its side plus Controller. Each is built only when the host calls
            // the registered factory.
            foreach (var (path, build) in prefabs) register(path, () => createPrefab(path.Substring(path.LastIndexOf('/') + 1), build));
        }

        // The XRI input actions the rig's hands, step back and home view use, enabled as XRI's input action manager does.
        public static InputActionAsset InputActions()
        {
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            // CreateRig and Hand find actions by "map/action" paths such as "XRI LeftHand/Step
            // Back", so renaming a map or action here breaks those lookups.
            foreach (string map in new[] { "XRI LeftHand", "XRI RightHand" })
            {
                InputActionMap actionMap = asset.AddActionMap(map);
                actionMap.AddAction("Teleport Mode Activate");
                actionMap.AddAction("Step Back");
            }
            asset.AddActionMap("XRI LeftHand Interaction").AddAction("Menu");
            asset.Enable();
            return asset;
        }

        // LanlaDor (with its locomotion) > EventSystem, Locomotion System, XR Origin > Camera Offset > Main Camera, the hands,
        // the controller hints; Home View > Content, Camera. Built inactive, then woken at once.
        public static LanlaDor CreateRig(InputActionAsset actions)
        {
            var go = new GameObject("XR Rig");
            // Inactive while building, so no component wakes until every child and field is in
            // place; Unity defers Awake on an inactive GameObject.
            go.SetActive(false);
            Child(go, "EventSystem", typeof(XRUIInputModule));
            Child(go, "Locomotion System", typeof(LocomotionSystem), typeof(ActionBasedSnapTurnProvider), typeof(ALRAREL_XR_TeleportationProvider));
            var origin = Child(go, "XR Origin", typeof(XROrigin), typeof(ALRAREL_XR_Headset), typeof(ALRAREL_XR_Origin), typeof(ALRAREL_XR_StepBack));
            var offset = Child(origin, "Camera Offset");
            var camera = Child(offset, "Main Camera", typeof(Camera)).GetComponent<Camera>();
            camera.transform.localPosition = new Vector3(0f, 1.6f, 0f);

            var homeView = Child(go, "Home View", typeof(ALRAREL_XR_HomeView)).GetComponent<ALRAREL_XR_HomeView>();
            Child(homeView.gameObject, "Content", typeof(Canvas), typeof(ALRAREL_XR_CanvasScaler));
            Child(homeView.gameObject, "Camera", typeof(Camera));
            // Set writes a private field by reflection. The field must be declared on the target's
            // runtime type, and a wrong name makes GetField return null, so SetValue throws
            // NullReferenceException.
            Set(homeView, "_inputActionAsset", actions);
            Set(homeView, "_openCloseActions", new List<InputActionProperty> { Action(actions, HomeAction) });

            // Both hands go under Camera Offset, beside Main Camera.
            Hand(offset, ALRAREL_XR_Hand.Side.LEFT, actions, homeView);
            Hand(offset, ALRAREL_XR_Hand.Side.RIGHT, actions, homeView);
            foreach (string side in new[] { "Left", "Right" })
            {
                // Each hint canvas renders with the main camera built above.
                Child(offset, $"Controller Hints {side}", typeof(Canvas), typeof(ALRAREL_XR_ControllerHints)).GetComponent<Canvas>().worldCamera = camera;
            }
            var stepBack = origin.GetComponent<ALRAREL_XR_StepBack>();
            Set(stepBack, "_stepBackActionLeft", Action(actions, "XRI LeftHand/Step Back"));
            Set(stepBack, "_stepBackActionRight", Action(actions, "XRI RightHand/Step Back"));

            var rig = go.AddComponent<LanlaDor>();
            // -1 has every bit set, so the rig's interaction mask and its teleport mask cover all
            // interaction layers.
            rig.SetInteractionLayerMask(-1);
            rig.GetComponent<ALRAREL_XR_Locomotion>().SetTeleportationLayerMask(-1);
            // Activating wakes every component at once, so the rig is ready as returned.
            go.SetActive(true);
            return rig;
        }

        // Hand > Controller > Ray Interactor (haptics on hover and select), Direct Interactor, Teleport Interactor (curved ray,
        // haptics on entering and leaving a teleport target).
        private static void Hand(GameObject parent, ALRAREL_XR_Hand.Side side, InputActionAsset actions, ALRAREL_XR_HomeView homeView)
        {
            // Substring(4) drops "XRI ", so the hand is named LeftHand or RightHand.
            string map = side == ALRAREL_XR_Hand.Side.LEFT ? "XRI LeftHand" : "XRI RightHand";
            var hand = Child(parent, map.Substring(4), typeof(ALRAREL_XR_Hand), typeof(ActionBasedControllerManager));
            hand.GetComponent<ALRAREL_XR_Hand>().SetSide(side);
            var controller = Child(hand, "Controller", typeof(ALRAREL_XR_Controller), typeof(ActionBasedController));
            controller.GetComponent<ALRAREL_XR_Controller>()._homeView = homeView;

            var ray = Child(controller, "Ray Interactor", typeof(XRRayInteractor), typeof(ALRAREL_XR_RayInteractorLine), typeof(ALRAREL_XR_BaseFeedback));
            var feedback = ray.GetComponent<ALRAREL_XR_BaseFeedback>();
            feedback.SetHapticFeedbackOnHoverEntered(new ALRAREL_XR_BaseFeedback.HapticFeedback(true, 0.2f, 0.05f));
            feedback.SetHapticFeedbackOnSelectEntered(new ALRAREL_XR_BaseFeedback.HapticFeedback(true, 0.5f, 0.1f));
            Child(controller, "Direct Interactor", typeof(ALRAREL_XR_DirectInteractor));
            var teleport = Child(controller, "Teleport Interactor", typeof(XRRayInteractor), typeof(ALRAREL_XR_RayInteractorLine), typeof(ALRAREL_XR_TeleportFeedback));
            var teleportFeedback = teleport.GetComponent<ALRAREL_XR_TeleportFeedback>();
            teleportFeedback.SetHapticFeedbackOnHoverEntered(new ALRAREL_XR_BaseFeedback.HapticFeedback(true, 0.2f, 0.05f));
            teleportFeedback.SetHapticFeedbackOnHoverExited(new ALRAREL_XR_BaseFeedback.HapticFeedback(true, 0.1f, 0.05f));
            Set(teleport.GetComponent<ALRAREL_XR_RayInteractorLine>(), "_rayType", ALRAREL_XR_RayInteractorLine.ALRAREL_RayType.Teleport);

            var manager = hand.GetComponent<ActionBasedControllerManager>();
            // The ray becomes the manager's base interactor and the teleport interactor its
            // teleport object, which the teleportation provider later reads to set the layer mask;
            // the hand's own Teleport Mode Activate action drives the switch.
            manager.baseControllerGameObject = ray;
            manager.teleportControllerGameObject = teleport;
            manager.teleportModeActivate = InputActionReference.Create(actions.FindAction(map + "/Teleport Mode Activate"));
        }

        // Body, Buttons > PrimaryButton, SecondaryButton, Thumbstick, Trigger, Grip, Menu: each button with its input action.
        private static void OculusTouch<T>(GameObject go, ControllerType side) where T : ALRAREL_XR_ControllerModel_Base
        {
            Child(go, "Body");
            var buttons = Child(go, "Buttons").transform;
            // Children are created in this array order and the model's fields read them back by
            // index, from GetChild(0) as PrimaryButton to GetChild(5) as Menu, so the two orders
            // must stay aligned.
            foreach (string name in new[] { "PrimaryButton", "SecondaryButton", "Thumbstick", "Trigger", "Grip", "Menu" }) Child(buttons.gameObject, name);
            go.AddComponent<ALRAREL_XR_ControllerModel_ProgressBar_Controller>();
            var model = go.AddComponent<T>();
            model._controllerType = side;
            model._primaryButton = Pair(buttons.GetChild(0));
            model._secondaryButton = Pair(buttons.GetChild(1));
            model._thumbstick = Pair(buttons.GetChild(2));
            model._trigger = Pair(buttons.GetChild(3));
            model._grip = Pair(buttons.GetChild(4));
            model._menu = Pair(buttons.GetChild(5));
        }

        // Model > Grip, Thumbstick, Menu, Trigger, (parts 4 to 9), Touchpad > (parts 0 to 2), Touched.
        private static void WindowsMixedReality(GameObject go, ControllerType side)
        {
            var parts = Child(go, "Model").transform;
            string[] names = { "Grip", "Thumbstick", "Menu", "Trigger" };
            // i from 0 to 3 takes the names, 4 to 9 become "Part 4" to "Part 9", and 10 becomes
            // Touchpad, which GetChild(10) relies on.
            for (int i = 0; i < 11; i++) Child(parts.gameObject, i < names.Length ? names[i] : i == 10 ? "Touchpad" : $"Part {i}");
            var touchpad = parts.GetChild(10);
            // Touchpad's children are Part 0 to Part 2 and then Touched at index 3, which
            // _dpadTouched reads.
            for (int i = 0; i < 4; i++) Child(touchpad.gameObject, i == 3 ? "Touched" : $"Part {i}");
            go.AddComponent<ALRAREL_XR_ControllerModel_ProgressBar_Controller>();
            var model = go.AddComponent<ALRAREL_XR_ControllerModel_WMR_MotionController>();
            model._controllerType = side;
            model._grip = Pair(parts.GetChild(0));
            model._thumbstick = Pair(parts.GetChild(1));
            model._menu = Pair(parts.GetChild(2));
            model._trigger = Pair(parts.GetChild(3));
            model._dpad = Pair(touchpad);
            model._dpadTouched = Pair(touchpad.GetChild(3));
        }

        private static void ControllerHint(GameObject go)
        {
            go.AddComponent<RectTransform>();
            // The child carries both TMP_InputField and ALRAREL_InputField, whose SetupUI finds
            // the TMP field on its own object.
            Child(go, "Input", typeof(TMP_InputField), typeof(ALRAREL_InputField));
            Add(go, typeof(LineRenderer), typeof(ALRAREL_XR_ControllerHintObject));
        }

        private static void Reticle(GameObject go) => Add(go, typeof(MeshRenderer), typeof(ALRAREL_XR_GameObjectScaler), typeof(ALRAREL_XR_Reticle));

        /// <summary>
        /// Each pair gets a fresh, unbound InputAction named after the transform, for example
        /// "Trigger".
        /// </summary>
        private static ALRAREL_XR_ControllerModel_Base.TransformActionPair Pair(Transform transform) =>
            new ALRAREL_XR_ControllerModel_Base.TransformActionPair(transform, new InputActionProperty(new InputAction(transform.name)));

        /// <summary>
        /// The path must exist in the asset for FindAction to return an action.
        /// </summary>
        private static InputActionProperty Action(InputActionAsset actions, string path) =>
            new InputActionProperty(InputActionReference.Create(actions.FindAction(path)));

        private static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            // false keeps the new child at identity local position, rotation and scale under its
            // parent.
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            Add(child, components);
            return child;
        }

        private static void Add(GameObject go, params Type[] components)
        {
            // Unlike the UI builders, this adds no RectTransform; ControllerHint adds its own.
            foreach (Type component in components) go.AddComponent(component);
        }

        // a private serialized field, as the prefab's inspector set it
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
