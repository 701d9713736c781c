using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// The ALRAREL_XR_BaseInteractor is an abstract base class for interactors in ALRAREL designed for XR applications.
    /// Interactors are components that handle the interaction between the user and virtual objects,
    /// allowing for selection, manipulation, and other interactions.
    /// This base class provides common functionality and configuration options for derived interactors.
    /// </summary>
    [RequireComponent(typeof(ActionBasedController), typeof(XRBaseInteractor))]
    public abstract class ALRAREL_XR_BaseInteractor : ALRAREL_XR_Element, I_ALRAREL_XR_BaseInteractor
    {
        /// <summary>
        /// Set the interactor to receive input and interact with interactables.
        /// </summary>
        [SerializeField, Tooltip("Set the interactor to receive input and interact with interactables.")]
        internal bool _active = true;

        /// <summary>
        /// These are the interactables which can be interacted by the default ray.
        /// </summary>
        [SerializeField, Tooltip("These are the layers which can interact with the default ray.")]
        protected internal InteractionLayerMask _interactionLayerMask = -1;

        /// <summary>
        /// These references are filled in Awake. Until then they are null, so every setter below
        /// checks them and only stores the value.
        /// </summary>
        internal I_ALRAREL_XR_Hand _hand;
        internal ActionBasedController _actionBasedController;
        internal XRBaseInteractor _controllerInteractor;
        internal IXRSelectInteractor _controllerSelectInteractor;
        internal XRInteractorLineVisual _lineVisual;

        /// <summary>
        /// Called when the script instance is being loaded. Initializes the hand, action-based controller,
        /// controller interactor, controller select interactor, and line visual, and sets the interactor's
        /// active state and interaction layer mask.
        /// </summary>
        protected internal void Awake()
        {
            // The hand may sit on this object or any parent, and it is the only lookup here that
            // is checked for null.
            _hand = GetComponentInParent<I_ALRAREL_XR_Hand>();
            Ensure.ArgumentNotNull(_hand, nameof(_hand));
            _actionBasedController = GetComponent<ActionBasedController>();
            _controllerInteractor = GetComponent<XRBaseInteractor>();
            _controllerSelectInteractor = GetComponent<IXRSelectInteractor>();
            // No component is required for the line visual, so this can be null and is checked
            // before use.
            _lineVisual = GetComponent<XRInteractorLineVisual>();

            // The serialized values are pushed to the components only after all of them are
            // cached. Before that, the setters would skip every component.
            SetInteractorActive(_active);
            SetInteractionLayerMask(_interactionLayerMask);
        }

        /// <summary>
        /// Called before the first frame update. Executes any necessary validation logic for the script.
        /// </summary>
        protected void Start()
        {
            // The stored state is applied a second time after all Awake calls, so the components
            // match _active and the mask even if something changed them in between.
            OnValidate();
        }

        /// <summary>
        /// Called when the script is loaded or a value is changed in the inspector.
        /// Executes any necessary validation logic for the script.
        /// </summary>
        protected void OnValidate()
        {
            // In the editor this can run before Awake, while the cached components are still null.
            // In that case only the fields are written.
            SetInteractorActive(_active);
            SetInteractionLayerMask(_interactionLayerMask);
        }

        /// <summary>
        /// Sets the interactor to receive input and interact with interactables.
        /// </summary>
        /// <param name="active">The desired state of the interactor.</param>
        public virtual void SetInteractorActive(bool active)
        {
            // The flag is stored even when no component is present, so GetInteractorActive always
            // reports the last requested state.
            _active = active;

            if (_actionBasedController != null)
            {
                _actionBasedController.enableInputActions = active;
            }
            if (_controllerInteractor != null)
            {
                _controllerInteractor.enabled = active;
            }
            if (_lineVisual != null)
            {
                _lineVisual.enabled = active;
            }
        }

        /// <summary>
        /// Gets the state of the interactor. Returns whether the interactor is set to receive input and interact with interactables.
        /// </summary>
        public bool GetInteractorActive()
        {
            return _active;
        }

        /// <summary>
        /// Sets the interaction layer mask for the interactor.
        /// </summary>
        /// <param name="mask">The interaction layer mask to set.</param>
        public void SetInteractionLayerMask(InteractionLayerMask mask)
        {
            // The mask is stored even without an interactor and is applied when Awake runs.
            _interactionLayerMask = mask;
            if (_controllerInteractor != null)
            {
                _controllerInteractor.interactionLayers = mask;
            }
        }

        /// <summary>
        /// Gets the first interactable object that is currently selected by the interactor.
        /// If there are multiple selected interactables, only the first one is returned.
        /// </summary>
        /// <returns>The first interactable object that is selected.</returns>
        public IXRSelectInteractable GetFirstInteractableSelected()
        {
            // Returns null both when no select interactor was found and when nothing is selected.
            if (_controllerSelectInteractor != null && _controllerSelectInteractor.hasSelection)
            {
                return _controllerSelectInteractor.firstInteractableSelected;
            }
            return null;
        }

        /// <summary>
        /// Gets all interactables that are currently selected by the interactor.
        /// </summary>
        /// <returns>The list of selected interactables.</returns>
        public List<IXRSelectInteractable> GetInteractablesSelected()
        {
            // Callers get null, not an empty list, when nothing is selected, so they must check
            // for null.
            if (_controllerSelectInteractor != null && _controllerSelectInteractor.hasSelection)
            {
                return _controllerSelectInteractor.interactablesSelected;
            }
            return null;
        }

        /// <summary>
        /// Gets the hand associated with this interactor.
        /// </summary>
        public I_ALRAREL_XR_Hand GetHand()
        {
            return _hand;
        }

        /// <summary>
        /// Returns the target XR interactable associated with the current select interactor.
        /// </summary>
        /// <returns>The target XR interactable, or null if no interactable is currently selected.</returns>
        [System.Obsolete("This method is deprecated, please use GetFirstInteractableSelected() instead.")]
        public XRBaseInteractable GetSelectTarget()
        {
            // A direct cast: null stays null, but a selected interactable that is not an
            // XRBaseInteractable throws InvalidCastException.
            return (XRBaseInteractable)GetFirstInteractableSelected();
        }
    }
}
