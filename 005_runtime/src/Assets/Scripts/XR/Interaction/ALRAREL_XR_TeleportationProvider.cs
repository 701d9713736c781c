/*
 * Every request passes through QueueTeleportRequest, which drops it while the component is
 * disabled, may replace its rotation from the thumbstick of the side set by
 * SetRequestFromControllerSide, and then queues it with the base provider, either at once or from
 * the blink canvas's callback. SetTeleportationLayerMask and blink both find the rig through a
 * LanlaDor parent.
 */
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// The rig's teleportation provider: takes teleport requests only while enabled, turns the user to where the requesting
    /// controller's thumbstick points (when rotation is enabled, as the reticles show), teleports behind the rig's blink canvas
    /// in BLINK mode, and gives the hands' teleport interactors its interaction layer mask.
    /// </summary>
    public class ALRAREL_XR_TeleportationProvider : TeleportationProvider, I_ALRAREL_XR_TeleportationProvider
    {
        public enum TeleportationMode
        {
            INSTANT,
            BLINK
        }

        [SerializeField] private TeleportationMode _teleportationMode = TeleportationMode.INSTANT;
        [SerializeField] private bool _rotationEnabled = true;
        [SerializeField] private ALRAREL_XR_Hand.Side _requestSide = ALRAREL_XR_Hand.Side.RIGHT;

        public override bool QueueTeleportRequest(TeleportRequest teleportRequest)
        {
            // False while this component is disabled or its object is inactive, so
            // SetActivated(false) and Enable(false) both reject requests.
            if (!isActiveAndEnabled) return false;

            Vector2 direction = GetThumbstickRotationDirection(_requestSide);
            if (_rotationEnabled && direction != Vector2.zero && system != null && system.xrOrigin != null)
            {
                // Flattening the camera's forward keeps the turn about the vertical axis, and the
                // stick then rotates that heading: (1, 0) faces 90 degrees right of where the user
                // looks, (0, 1) keeps the heading. A centred stick reads zero, and the request
                // keeps its own rotation.
                Vector3 forward = Vector3.ProjectOnPlane(system.xrOrigin.Camera.transform.forward, Vector3.up);
                teleportRequest.destinationRotation = Quaternion.LookRotation(forward, Vector3.up) * Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y), Vector3.up);
                // Makes the base provider apply destinationRotation as well as the position.
                teleportRequest.matchOrientation = MatchOrientation.TargetUpAndForward;
            }

            // Looked up on every request; it is null when there is no LanlaDor parent or no blink
            // canvas, and then the request is queued at once even in BLINK mode.
            I_ALRAREL_XR_BlinkCanvas blinkCanvas = GetComponentInParent<LanlaDor>()?.GetComponentInChildren<I_ALRAREL_XR_BlinkCanvas>(true);
            if (_teleportationMode == TeleportationMode.BLINK && blinkCanvas != null)
            {
                // Reports success at once; the queueing happens when the canvas calls back, and
                // the result of that call is discarded.
                blinkCanvas.Blink(() => base.QueueTeleportRequest(teleportRequest));
                return true;
            }
            return base.QueueTeleportRequest(teleportRequest);
        }

        public void SetActivated(bool activated) => enabled = activated;
        public void SetRequestFromControllerSide(ALRAREL_XR_Hand.Side side) => _requestSide = side;
        public void SetRotationEnabled(bool enable) => _rotationEnabled = enable;
        public bool GetRotationEnabled() => _rotationEnabled;
        public void SetTeleportationMode(TeleportationMode teleportationMode) => _teleportationMode = teleportationMode;

        public void SetTeleportationLayerMask(InteractionLayerMask teleportationLayerMask)
        {
            LanlaDor rig = GetComponentInParent<LanlaDor>();
            if (rig == null) return;
            foreach (ALRAREL_XR_Hand hand in rig.GetComponentsInChildren<ALRAREL_XR_Hand>(true))
            {
                GameObject teleportInteractor = hand.GetControllerManager()?.teleportControllerGameObject;
                // The ?. chain skips hands that have no manager or no teleport interactor.
                teleportInteractor?.GetComponent<I_ALRAREL_XR_BaseInteractor>()?.SetInteractionLayerMask(teleportationLayerMask);
            }
        }

        public Vector2 GetThumbstickRotationDirection(ALRAREL_XR_Hand.Side thumbstickSide)
        {
            XRNode node = thumbstickSide == ALRAREL_XR_Hand.Side.LEFT ? XRNode.LeftHand : XRNode.RightHand;
            // Zero when no device is at that node or it lacks a primary 2D axis, which also turns
            // rotation off for that request.
            return InputDevices.GetDeviceAtXRNode(node).TryGetFeatureValue(CommonUsages.primary2DAxis, out Vector2 direction) ? direction : Vector2.zero;
        }

        public void Enable(bool enable) => enabled = enable;
        public void SetActive(bool active) => gameObject.SetActive(active);
        public bool IsActive() => gameObject.activeSelf;
        public GameObject GetGameObject() => gameObject;
        public Transform GetTransform() => transform;
    }
}
