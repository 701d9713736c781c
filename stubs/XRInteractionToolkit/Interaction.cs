// Stand-in for the XR Interaction Toolkit 2.x core (UnityEngine.XR.Interaction.Toolkit): interactors and interactables
// keep their layers, selections and hovers and raise their select/hover events. Nothing is tracked or pointed here: the
// host or a test selects and hovers through XRInteractionManager.SelectEnter/SelectExit/HoverEnter/HoverExit (real
// XRI entry points, here returning whether it happened): an enter needs both ends active and enabled with overlapping
// interaction layers; disabling either end exits its selections and hovers, as XRI does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.XR.Interaction.Toolkit
{
    [Serializable]
    public struct InteractionLayerMask
    {
        [SerializeField] private uint m_Bits;

        /// <summary>
        /// Only the int conversions are kept in this stub; XRI's mask also offers value, GetMask,
        /// NameToLayer and LayerToName.
        /// </summary>
        public static implicit operator int(InteractionLayerMask mask) => (int)mask.m_Bits;
        public static implicit operator InteractionLayerMask(int intVal) => new InteractionLayerMask { m_Bits = (uint)intVal };
    }

    public interface IXRSelectInteractor
    {
        Transform transform { get; }
        bool hasSelection { get; }
        IXRSelectInteractable firstInteractableSelected { get; }
        List<IXRSelectInteractable> interactablesSelected { get; }
    }

    /// <summary>
    /// Empty in this stub; XRI's interface declares the selection members, such as isSelected,
    /// interactorsSelecting and the select events.
    /// </summary>
    public interface IXRSelectInteractable
    {
    }

    public class SelectEnterEventArgs
    {
        public IXRSelectInteractor interactorObject { get; set; }
        public IXRSelectInteractable interactableObject { get; set; }
    }

    public class SelectExitEventArgs
    {
        public IXRSelectInteractor interactorObject { get; set; }
        public IXRSelectInteractable interactableObject { get; set; }
        public bool isCanceled { get; set; }
    }

    public class HoverEnterEventArgs
    {
        /// <summary>
        /// Typed as the base classes in this stub; in XRI interactorObject is an
        /// IXRHoverInteractor, and the args also carry interactableObject.
        /// </summary>
        public XRBaseInteractor interactorObject { get; set; }
        public XRBaseInteractable interactable { get; set; }
    }

    public class HoverExitEventArgs
    {
        public XRBaseInteractor interactorObject { get; set; }
        public XRBaseInteractable interactable { get; set; }
        public bool isCanceled { get; set; }
    }

    [Serializable] public sealed class SelectEnterEvent : UnityEvent<SelectEnterEventArgs> { }
    [Serializable] public sealed class SelectExitEvent : UnityEvent<SelectExitEventArgs> { }
    [Serializable] public sealed class HoverEnterEvent : UnityEvent<HoverEnterEventArgs> { }
    [Serializable] public sealed class HoverExitEvent : UnityEvent<HoverExitEventArgs> { }

    public class XRInteractionManager : MonoBehaviour
    {
        public bool SelectEnter(IXRSelectInteractor interactor, IXRSelectInteractable interactable)
        {
            if (!(interactor is XRBaseInteractor i) || !(interactable is XRBaseInteractable t) || !CanInteract(i, t) || i.m_Selected.Contains(t))
                return false;
            i.m_Selected.Add(t);
            t.m_Selecting.Add(i);
            var args = new SelectEnterEventArgs { interactorObject = i, interactableObject = t };
            i.selectEntered.Invoke(args);
            t.OnSelectEntered(args);
            return true;
        }

        public bool SelectExit(IXRSelectInteractor interactor, IXRSelectInteractable interactable) => SelectExit(interactor, interactable, false);

        private bool SelectExit(IXRSelectInteractor interactor, IXRSelectInteractable interactable, bool canceled)
        {
            if (!(interactor is XRBaseInteractor i) || !(interactable is XRBaseInteractable t) || !i.m_Selected.Remove(t)) return false;
            t.m_Selecting.Remove(i);
            var args = new SelectExitEventArgs { interactorObject = i, interactableObject = t, isCanceled = canceled };
            i.selectExited.Invoke(args);
            t.OnSelectExited(args);
            return true;
        }

        public bool HoverEnter(XRBaseInteractor interactor, XRBaseInteractable interactable)
        {
            if (!CanInteract(interactor, interactable) || interactor.m_Hovered.Contains(interactable)) return false;
            interactor.m_Hovered.Add(interactable);
            interactable.m_Hovering.Add(interactor);
            var args = new HoverEnterEventArgs { interactorObject = interactor, interactable = interactable };
            // Hover events are invoked directly in this stub; XRI routes them through the virtual
            // OnHoverEntered and OnHoverExited on both ends, which subclasses can override.
            interactor.hoverEntered.Invoke(args);
            interactable.hoverEntered.Invoke(args);
            return true;
        }

        public bool HoverExit(XRBaseInteractor interactor, XRBaseInteractable interactable) => HoverExit(interactor, interactable, false);

        private bool HoverExit(XRBaseInteractor interactor, XRBaseInteractable interactable, bool canceled)
        {
            if (interactor == null || interactable == null || !interactor.m_Hovered.Remove(interactable)) return false;
            interactable.m_Hovering.Remove(interactor);
            var args = new HoverExitEventArgs { interactorObject = interactor, interactable = interactable, isCanceled = canceled };
            interactor.hoverExited.Invoke(args);
            interactable.hoverExited.Invoke(args);
            return true;
        }

        private static bool CanInteract(XRBaseInteractor interactor, XRBaseInteractable interactable) =>
            interactor != null && interactable != null && interactor.isActiveAndEnabled && interactable.isActiveAndEnabled &&
            (interactor.interactionLayers & interactable.interactionLayers) != 0;

        internal void Cancel(XRBaseInteractor interactor)
        {
            foreach (var t in interactor.m_Selected.ToList()) SelectExit(interactor, t, true);
            foreach (var t in interactor.m_Hovered.ToList()) HoverExit(interactor, t, true);
        }

        internal void Cancel(XRBaseInteractable interactable)
        {
            foreach (var i in interactable.m_Selecting.ToList()) SelectExit(i, interactable, true);
            foreach (var i in interactable.m_Hovering.ToList()) HoverExit(i, interactable, true);
        }

        // XRI's rule for an unset manager: the scene's, else a new one.
        internal static XRInteractionManager FindOrCreate() =>
            FindObjectOfType<XRInteractionManager>() ?? new GameObject("XR Interaction Manager").AddComponent<XRInteractionManager>();
    }

    public abstract class XRBaseInteractor : MonoBehaviour, IXRSelectInteractor
    {
        [SerializeField] private XRInteractionManager m_InteractionManager;
        [SerializeField] private InteractionLayerMask m_InteractionLayers = -1;
        /// <summary>
        /// Stored only: this stub never ends a selection because its target stopped being valid,
        /// whatever the flag holds, while XRI does so when it is false.
        /// </summary>
        [SerializeField] private bool m_KeepSelectedTargetValid = true;
        [SerializeField] private HoverEnterEvent m_HoverEntered = new HoverEnterEvent();
        [SerializeField] private HoverExitEvent m_HoverExited = new HoverExitEvent();
        [SerializeField] private SelectEnterEvent m_SelectEntered = new SelectEnterEvent();
        [SerializeField] private SelectExitEvent m_SelectExited = new SelectExitEvent();

        internal readonly List<IXRSelectInteractable> m_Selected = new List<IXRSelectInteractable>();
        internal readonly List<XRBaseInteractable> m_Hovered = new List<XRBaseInteractable>();
        public InteractionLayerMask interactionLayers { get => m_InteractionLayers; set => m_InteractionLayers = value; }
        public bool keepSelectedTargetValid { get => m_KeepSelectedTargetValid; set => m_KeepSelectedTargetValid = value; }
        public HoverEnterEvent hoverEntered => m_HoverEntered;
        public HoverExitEvent hoverExited => m_HoverExited;
        public SelectEnterEvent selectEntered => m_SelectEntered;
        public SelectExitEvent selectExited => m_SelectExited;

        public bool hasSelection => m_Selected.Count > 0;
        public IXRSelectInteractable firstInteractableSelected => hasSelection ? m_Selected[0] : null;
        public List<IXRSelectInteractable> interactablesSelected => m_Selected;

        protected virtual void OnEnable()
        {
            // Finds or creates the manager but registers nothing with it; in XRI the interactor
            // also registers with the manager on enable and unregisters on disable.
            if (!m_InteractionManager) m_InteractionManager = XRInteractionManager.FindOrCreate();
        }

        protected virtual void OnDisable()
        {
            if (m_InteractionManager) m_InteractionManager.Cancel(this);
        }
    }

    public abstract class XRBaseInteractable : MonoBehaviour, IXRSelectInteractable
    {
        [SerializeField] private XRInteractionManager m_InteractionManager;
        [SerializeField] private List<Collider> m_Colliders = new List<Collider>();
        [SerializeField] private InteractionLayerMask m_InteractionLayers = 1;
        [SerializeField] private GameObject m_CustomReticle;
        [SerializeField] private HoverEnterEvent m_HoverEntered = new HoverEnterEvent();
        [SerializeField] private HoverExitEvent m_HoverExited = new HoverExitEvent();
        [SerializeField] private SelectEnterEvent m_SelectEntered = new SelectEnterEvent();
        [SerializeField] private SelectExitEvent m_SelectExited = new SelectExitEvent();

        internal readonly List<IXRSelectInteractor> m_Selecting = new List<IXRSelectInteractor>();
        internal readonly List<XRBaseInteractor> m_Hovering = new List<XRBaseInteractor>();
        public List<Collider> colliders => m_Colliders;
        public InteractionLayerMask interactionLayers { get => m_InteractionLayers; set => m_InteractionLayers = value; }
        public GameObject customReticle { get => m_CustomReticle; set => m_CustomReticle = value; }
        public HoverEnterEvent hoverEntered => m_HoverEntered;
        public HoverExitEvent hoverExited => m_HoverExited;
        public SelectEnterEvent selectEntered => m_SelectEntered;
        public SelectExitEvent selectExited => m_SelectExited;

        // Unset, the colliders are those on this object and below it.
        protected virtual void Awake()
        {
            if (m_Colliders.Count == 0) m_Colliders.AddRange(GetComponentsInChildren<Collider>(true));
        }

        protected virtual void OnEnable()
        {
            if (!m_InteractionManager) m_InteractionManager = XRInteractionManager.FindOrCreate();
        }

        protected virtual void OnDisable()
        {
            if (m_InteractionManager) m_InteractionManager.Cancel(this);
        }

        protected internal virtual void OnSelectEntered(SelectEnterEventArgs args) => m_SelectEntered.Invoke(args);
        protected internal virtual void OnSelectExited(SelectExitEventArgs args) => m_SelectExited.Invoke(args);

        internal bool Owns(Collider collider) => collider != null && (m_Colliders.Contains(collider) || collider.GetComponentInParent<XRBaseInteractable>() == this);
    }

    public class XRSimpleInteractable : XRBaseInteractable
    {
    }
}
