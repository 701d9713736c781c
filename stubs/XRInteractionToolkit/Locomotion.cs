// Stand-in for the XR Interaction Toolkit 2.x locomotion (UnityEngine.XR.Interaction.Toolkit): the locomotion system and
// its providers move the rig's XROrigin for real. A teleportation provider carries out a queued request on its next
// Update (feet at the destination; TargetUpAndForward also turns the user to the destination's forward); teleportation
// areas and anchors queue one when an interactor's selection of them ends (area: where the ray hits; anchor: its
// transform). The snap turn provider turns the origin around the camera when its actions read left/right (turnAmount) or
// back (180, when enableTurnAround), then waits debounceTime; as in XRI it enables only its direct actions, a referenced
// action is enabled with its asset.
using UnityEngine.InputSystem;
using Unity.XR.CoreUtils;

namespace UnityEngine.XR.Interaction.Toolkit
{
    public enum MatchOrientation { WorldSpaceUp, TargetUp, TargetUpAndForward }

    /// <summary>
    /// Lacks XRI's requestTime field.
    /// </summary>
    public struct TeleportRequest
    {
        public Vector3 destinationPosition;
        public Quaternion destinationRotation;
        public MatchOrientation matchOrientation;
    }

    public class LocomotionSystem : MonoBehaviour
    {
        [SerializeField] private XROrigin m_XROrigin;

        public XROrigin xrOrigin { get => m_XROrigin ? m_XROrigin : (m_XROrigin = FindObjectOfType<XROrigin>()); set => m_XROrigin = value; }
        /// <summary>
        /// Only a flag in this stub; XRI grants locomotion through exclusive requests on the system
        /// and frees it after its timeout.
        /// </summary>
        public bool busy { get; internal set; }
    }

    public abstract class LocomotionProvider : MonoBehaviour
    {
        [SerializeField] private LocomotionSystem m_System;

        public LocomotionSystem system { get => m_System ? m_System : (m_System = FindObjectOfType<LocomotionSystem>()); set => m_System = value; }

        protected bool CanBeginLocomotion() => system != null && !system.busy;

        /// <summary>
        /// No beginLocomotion or endLocomotion events are raised in this stub, unlike XRI's
        /// provider.
        /// </summary>
        protected bool BeginLocomotion()
        {
            if (!CanBeginLocomotion()) return false;
            system.busy = true;
            return true;
        }

        protected bool EndLocomotion()
        {
            if (system == null || !system.busy) return false;
            system.busy = false;
            return true;
        }
    }

    public class TeleportationProvider : LocomotionProvider
    {
        protected TeleportRequest currentRequest { get; set; }
        protected bool validRequest { get; set; }

        public virtual bool QueueTeleportRequest(TeleportRequest teleportRequest)
        {
            currentRequest = teleportRequest;
            validRequest = true;
            return true;
        }

        protected virtual void Update()
        {
            if (!validRequest || !BeginLocomotion()) return;
            var origin = system.xrOrigin;
            if (origin != null)
            {
                var up = origin.Origin.transform.up;
                // WorldSpaceUp and TargetUp leave the origin's up unchanged in this stub; XRI
                // first aligns the origin's up with world up or with the destination's up.
                if (currentRequest.matchOrientation == MatchOrientation.TargetUpAndForward)
                {
                    var from = Vector3.ProjectOnPlane(origin.Camera.transform.forward, up);
                    var to = Vector3.ProjectOnPlane(currentRequest.destinationRotation * Vector3.forward, up);
                    origin.RotateAroundCameraUsingOriginUp(Vector3.SignedAngle(from, to, up));
                }
                origin.MoveCameraToWorldLocation(currentRequest.destinationPosition + up * origin.CameraInOriginSpaceHeight);
            }
            EndLocomotion();
            validRequest = false;
        }
    }

    public abstract class BaseTeleportationInteractable : XRBaseInteractable
    {
        [SerializeField] private TeleportationProvider m_TeleportationProvider;
        [SerializeField] private MatchOrientation m_MatchOrientation = MatchOrientation.WorldSpaceUp;

        public TeleportationProvider teleportationProvider
        {
            get => m_TeleportationProvider ? m_TeleportationProvider : (m_TeleportationProvider = FindObjectOfType<TeleportationProvider>());
            set => m_TeleportationProvider = value;
        }

        protected abstract bool GenerateTeleportRequest(IXRSelectInteractor interactor, ref TeleportRequest teleportRequest);

        /// <summary>
        /// The teleport always comes from select exit in this stub; XRI's teleportTrigger can
        /// choose select enter, activate or deactivate instead.
        /// </summary>
        protected internal override void OnSelectExited(SelectExitEventArgs args)
        {
            base.OnSelectExited(args);
            if (args.isCanceled || teleportationProvider == null) return;
            var request = new TeleportRequest { matchOrientation = m_MatchOrientation };
            if (GenerateTeleportRequest(args.interactorObject, ref request)) teleportationProvider.QueueTeleportRequest(request);
        }
    }

    public class TeleportationAnchor : BaseTeleportationInteractable
    {
        [SerializeField] private Transform m_TeleportAnchorTransform;

        public Transform teleportAnchorTransform { get => m_TeleportAnchorTransform ? m_TeleportAnchorTransform : transform; set => m_TeleportAnchorTransform = value; }

        protected override bool GenerateTeleportRequest(IXRSelectInteractor interactor, ref TeleportRequest teleportRequest)
        {
            teleportRequest.destinationPosition = teleportAnchorTransform.position;
            teleportRequest.destinationRotation = teleportAnchorTransform.rotation;
            return true;
        }
    }

    public abstract class SnapTurnProviderBase : LocomotionProvider
    {
        [SerializeField] private float m_TurnAmount = 45f;
        [SerializeField] private float m_DebounceTime = 0.5f;
        [SerializeField] private bool m_EnableTurnLeftRight = true;
        [SerializeField] private bool m_EnableTurnAround = true;

        private float m_LastTurnTime = float.NegativeInfinity;
        public bool enableTurnAround { get => m_EnableTurnAround; set => m_EnableTurnAround = value; }

        protected abstract Vector2 ReadInput();

        protected virtual float GetTurnAmount(Vector2 input)
        {
            if (input.sqrMagnitude < 0.25f) return 0f;
            if (Mathf.Abs(input.x) >= Mathf.Abs(input.y)) return m_EnableTurnLeftRight ? Mathf.Sign(input.x) * m_TurnAmount : 0f;
            return input.y < 0f && m_EnableTurnAround ? 180f : 0f;
        }

        protected virtual void Update()
        {
            var amount = GetTurnAmount(ReadInput());
            if (amount == 0f || Time.time < m_LastTurnTime + m_DebounceTime || !BeginLocomotion()) return;
            system.xrOrigin?.RotateAroundCameraUsingOriginUp(amount);
            m_LastTurnTime = Time.time;
            EndLocomotion();
        }
    }

    public class ActionBasedSnapTurnProvider : SnapTurnProviderBase
    {
        [SerializeField] private InputActionProperty m_LeftHandSnapTurnAction;
        [SerializeField] private InputActionProperty m_RightHandSnapTurnAction;

        // As in XRI, the provider enables and disables only its direct actions; referenced ones belong to their asset.
        private static void SetDirect(InputActionProperty property, bool enable)
        {
            if (property.reference != null || property.action == null) return;
            if (enable) property.action.Enable();
            else property.action.Disable();
        }

        protected void OnEnable()
        {
            SetDirect(m_LeftHandSnapTurnAction, true);
            SetDirect(m_RightHandSnapTurnAction, true);
        }

        protected void OnDisable()
        {
            SetDirect(m_LeftHandSnapTurnAction, false);
            SetDirect(m_RightHandSnapTurnAction, false);
        }

        protected override Vector2 ReadInput() =>
            (m_LeftHandSnapTurnAction.action?.ReadValue<Vector2>() ?? Vector2.zero) + (m_RightHandSnapTurnAction.action?.ReadValue<Vector2>() ?? Vector2.zero);
    }
}
