// Stand-in for the XR Interaction Toolkit 2.x controllers and controller interactors (UnityEngine.XR.Interaction.Toolkit):
// a controller keeps its model, model parent (created on Awake when unset, as XRI does) and the last haptic impulse sent
// to it (lastHapticImpulse, NOT XRI API); the ray interactor casts a straight ray from its transform along its forward
// through Physics (whatever the lineType), valid when the hit collider belongs to an interactable it may interact with,
// and hits no UI.
// The line visual holds its settings; nothing is drawn.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.XR.Interaction.Toolkit
{
    public abstract class XRBaseController : MonoBehaviour
    {
        [SerializeField] private Transform m_ModelParent;
        [SerializeField] private Transform m_Model;

        public Transform modelParent { get => m_ModelParent; set => m_ModelParent = value; }
        public Transform model { get => m_Model; set => m_Model = value; }
        public (float amplitude, float duration)? lastHapticImpulse { get; private set; }

        protected virtual void Awake()
        {
            if (m_ModelParent != null) return;
            m_ModelParent = new GameObject($"[{name}] Model Parent").transform;
            m_ModelParent.SetParent(transform, false);
        }

        public virtual bool SendHapticImpulse(float amplitude, float duration)
        {
            if (!isActiveAndEnabled) return false;
            lastHapticImpulse = (Mathf.Clamp01(amplitude), duration);
            return true;
        }
    }

    public class ActionBasedController : XRBaseController
    {
        [SerializeField] private bool m_EnableInputActions = true;

        public bool enableInputActions { get => m_EnableInputActions; set => m_EnableInputActions = value; }
    }

    public abstract class XRBaseControllerInteractor : XRBaseInteractor
    {
        [SerializeField] private XRBaseController m_Controller;

        // Unset, the controller is the nearest one on this object or above it.
        public XRBaseController xrController
        {
            get => m_Controller ? m_Controller : (m_Controller = GetComponentInParent<XRBaseController>(true));
            set => m_Controller = value;
        }

        public bool SendHapticImpulse(float amplitude, float duration) => xrController != null && xrController.SendHapticImpulse(amplitude, duration);
    }

    public class XRDirectInteractor : XRBaseControllerInteractor
    {
    }

    public class XRRayInteractor : XRBaseControllerInteractor
    {
        public enum LineType { StraightLine, ProjectileCurve, BezierCurve }

        [SerializeField] private LineType m_LineType;
        [SerializeField] private float m_MaxRaycastDistance = 30f;
        [SerializeField] private LayerMask m_RaycastMask = -1;
        [SerializeField] private bool m_EnableUIInteraction = true;
        [SerializeField] private bool m_HitClosestOnly;

        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public LayerMask raycastMask { get => m_RaycastMask; set => m_RaycastMask = value; }
        public bool enableUIInteraction { get => m_EnableUIInteraction; set => m_EnableUIInteraction = value; }
        public bool hitClosestOnly { get => m_HitClosestOnly; set => m_HitClosestOnly = value; }

        public bool TryGetCurrent3DRaycastHit(out RaycastHit raycastHit)
        {
            raycastHit = default;
            return isActiveAndEnabled && Physics.Raycast(transform.position, transform.forward, out raycastHit, m_MaxRaycastDistance, m_RaycastMask);
        }

        public bool TryGetHitInfo(out Vector3 position, out Vector3 normal, out int positionInLine, out bool isValidTarget)
        {
            positionInLine = 0;
            var found = TryGetCurrent3DRaycastHit(out var hit);
            position = hit.point;
            normal = hit.normal;
            isValidTarget = found && FindObjectsOfType<XRBaseInteractable>()
                .Any(i => i.isActiveAndEnabled && (i.interactionLayers & interactionLayers) != 0 && i.Owns(hit.collider));
            return found;
        }

        // Tracked devices raycast no UI here.
        public bool TryGetCurrentUIRaycastResult(out RaycastResult raycastResult)
        {
            raycastResult = default;
            return false;
        }
    }

    [RequireComponent(typeof(LineRenderer))]
    public class XRInteractorLineVisual : MonoBehaviour
    {
        [SerializeField] private GameObject m_Reticle;
        [SerializeField] private Gradient m_ValidColorGradient = new Gradient();
        [SerializeField] private Gradient m_InvalidColorGradient = new Gradient();

        public GameObject reticle { get => m_Reticle; set => m_Reticle = value; }
        public Gradient validColorGradient { get => m_ValidColorGradient; set => m_ValidColorGradient = value; }
        public Gradient invalidColorGradient { get => m_InvalidColorGradient; set => m_InvalidColorGradient = value; }
    }
}
