/*
 * Base class for a controller model that turns Input System callbacks into virtual hooks for
 * subclasses. In Awake, each configured TransformActionPair with a resolvable action gets a
 * performed handler, and all but the thumbstick also get a canceled handler. Every subscription is
 * recorded so OnDestroy can remove it. Each pair is listed once in _activeTransformActionPairs,
 * which OnEnable and OnDisable use to enable and disable the actions and which GetActiveActions
 * exposes. Handlers clamp analog values, update the pressed flags shown in the inspector, then
 * call the matching hook. Start runs the abstract InitializeReferences once Awake has wired input
 * and looked up the progress bar controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ALRAREL
{
    public abstract class ALRAREL_XR_ControllerModel_Base : ALRAREL_XR_Element, I_ALRAREL_XR_ControllerModel_Base
    {
        /// <summary>
        /// Returned unchanged by GetControllerType.
        /// </summary>
        [SerializeField] internal ControllerType _controllerType;

        /// <summary>
        /// Each pair links a model part's transform to the input action that drives it; Awake skips
        /// a pair, its property or its action when it is null, and subclasses then get no hooks for
        /// that input.
        /// </summary>
        [SerializeField] internal TransformActionPair _thumbstick;
        [SerializeField] internal TransformActionPair _trigger;
        [SerializeField] internal TransformActionPair _grip;
        [SerializeField] internal TransformActionPair _dpad;
        [SerializeField] internal TransformActionPair _dpadTouched;
        [SerializeField] internal TransformActionPair _menu;
        [SerializeField] internal TransformActionPair _primaryButton;
        [SerializeField] internal TransformActionPair _secondaryButton;

        /// <summary>
        /// These flags only mirror input state. Trigger and grip count as pressed above 0.5; the
        /// three buttons are set on performed and cleared on canceled.
        /// </summary>
        [Header("Current button state")]
        [Tooltip("Mainly used for debugging")]
        [SerializeField] private bool _primaryButtonPressed;
        [Tooltip("Mainly used for debugging")]
        [SerializeField] private bool _secondaryButtonPressed;
        [Tooltip("Mainly used for debugging")]
        [SerializeField] private bool _gripPressed;
        [Tooltip("Mainly used for debugging")]
        [SerializeField] private bool _triggerPressed;
        [Tooltip("Mainly used for debugging")]
        [SerializeField] private bool _menuPressed;

        /// <summary>
        /// Pairs with at least one subscribed handler, each listed once in subscription order.
        /// OnEnable reads it, so Awake must build it first, which Unity's Awake-before-OnEnable
        /// order provides. GetActiveActions returns this same list, not a copy.
        /// </summary>
        internal List<TransformActionPair> _activeTransformActionPairs;

        // Contains all performedActions in one list
        private List<Tuple<InputAction, Action<InputAction.CallbackContext>>> _performedActions = new List<Tuple<InputAction, Action<InputAction.CallbackContext>>>();

        // Contains all canceledActions in one list
        private List<Tuple<InputAction, Action<InputAction.CallbackContext>>> _canceledActions = new List<Tuple<InputAction, Action<InputAction.CallbackContext>>>();

        /// <summary>
        /// Looked up in Awake on the same GameObject; it may stay null, in which case only a
        /// warning is logged.
        /// </summary>
        protected internal I_ALRAREL_XR_ControllerModel_ProgressBar_Controller _progressBarController;

        /// <summary>
        /// Called from Start, after Awake has subscribed the inputs and looked up
        /// _progressBarController.
        /// </summary>
        internal abstract void InitializeReferences();

        internal void Awake()
        {
            _activeTransformActionPairs = new List<TransformActionPair>();

            #region Thumbstick

            // The thumbstick gets only a performed handler, so no hook runs when it returns to
            // rest.
            if (_thumbstick != null && _thumbstick._inputAction != null && _thumbstick._inputAction.action != null)
            {
                // The lambda is the delegate that is both subscribed and stored; removal in
                // OnDestroy works only with this same instance, not with a new lambda.
                AddActionToPerformedEvent(_thumbstick, actionContext => OnThumbStickMovedAction(actionContext));
            }

            #endregion Thumbstick

            #region Trigger

            if (_trigger != null && _trigger._inputAction != null && _trigger._inputAction.action != null)
            {
                AddActionToPerformedEvent(_trigger, actionContext => OnTriggerMovedAction(actionContext));
                AddActionToCanceledEvent(_trigger, actionContext => OnTriggerReleasedAction(actionContext));
            }

            #endregion Trigger

            #region Grip

            if (_grip != null && _grip._inputAction != null && _grip._inputAction.action != null)
            {
                AddActionToPerformedEvent(_grip, actionContext => OnGripMovedAction(actionContext));
                AddActionToCanceledEvent(_grip, actionContext => OnGripReleasedAction(actionContext));
            }

            #endregion Grip

            #region DPad

            if (_dpad != null && _dpad._inputAction != null && _dpad._inputAction.action != null)
            {
                AddActionToPerformedEvent(_dpad, actionContext => OnDPadPressedAction(actionContext));
                AddActionToCanceledEvent(_dpad, actionContext => OnDPadReleasedAction(actionContext));
            }

            #endregion DPad

            #region DPadTouched

            if (_dpadTouched != null && _dpadTouched._inputAction != null && _dpadTouched._inputAction.action != null)
            {
                AddActionToPerformedEvent(_dpadTouched, actionContext => OnDPadTouchedAction(actionContext));
                AddActionToCanceledEvent(_dpadTouched, actionContext => OnDPadTouchedReleasedAction(actionContext));
            }

            #endregion DPadTouched

            #region Menu

            if (_menu != null && _menu._inputAction != null && _menu._inputAction.action != null)
            {
                AddActionToPerformedEvent(_menu, actionContext => OnMenuPressedAction(actionContext));
                AddActionToCanceledEvent(_menu, actionContext => OnMenuReleasedAction(actionContext));
            }

            #endregion Menu

            #region PrimaryButton

            if (_primaryButton != null && _primaryButton._inputAction != null && _primaryButton._inputAction.action != null)
            {
                AddActionToPerformedEvent(_primaryButton, actionContext => OnPrimaryButtonPressedAction(actionContext));
                AddActionToCanceledEvent(_primaryButton, actionContext => OnPrimaryButtonReleasedAction(actionContext));
            }

            #endregion PrimaryButton

            #region SecondaryButton

            if (_secondaryButton != null && _secondaryButton._inputAction != null && _secondaryButton._inputAction.action != null)
            {
                AddActionToPerformedEvent(_secondaryButton, actionContext => OnSecondaryButtonPressedAction(actionContext));
                AddActionToCanceledEvent(_secondaryButton, actionContext => OnSecondaryButtonReleasedAction(actionContext));
            }

            #endregion SecondaryButton

            // Runs after all subscriptions, so a missing progress bar never stops input from being
            // wired.
            _progressBarController = GetComponent<I_ALRAREL_XR_ControllerModel_ProgressBar_Controller>();
            if (_progressBarController == null)
            {
                Debug.LogWarning("No _progressBarController found.");
            }
        }

        /// <summary>
        /// Subclasses that override Start must call base.Start, or InitializeReferences never runs.
        /// </summary>
        protected virtual void Start()
        {
            InitializeReferences();
        }

        /// <summary>
        /// Subscribes the callback to the canceled event, records the pair for OnDestroy, and lists
        /// the pair if it is not there yet; for example, grip is added by its performed handler, so
        /// this call finds it and does not add it twice.
        /// </summary>
        private void AddActionToCanceledEvent(TransformActionPair transformActionPair, Action<InputAction.CallbackContext> callbackAction)
        {
            InputAction inputAction = transformActionPair._inputAction.action;
            inputAction.canceled += callbackAction;
            _canceledActions.Add(new Tuple<InputAction, Action<InputAction.CallbackContext>>(inputAction, callbackAction));

            if (!_activeTransformActionPairs.Contains(transformActionPair))
            {
                _activeTransformActionPairs.Add(transformActionPair);
            }
        }

        /// <summary>
        /// Same as AddActionToCanceledEvent, but for the performed event; in Awake it always runs
        /// first for each pair.
        /// </summary>
        private void AddActionToPerformedEvent(TransformActionPair transformActionPair, Action<InputAction.CallbackContext> callbackAction)
        {
            InputAction inputAction = transformActionPair._inputAction.action;
            inputAction.performed += callbackAction;
            _performedActions.Add(new Tuple<InputAction, Action<InputAction.CallbackContext>>(inputAction, callbackAction));

            if (!_activeTransformActionPairs.Contains(transformActionPair))
            {
                _activeTransformActionPairs.Add(transformActionPair);
            }
        }

        private void OnThumbStickMovedAction(InputAction.CallbackContext actionContext)
        {
            // Each axis is clamped on its own; for example, (1.2, -0.3) becomes (1, -0.3).
            Vector2 actionValue = actionContext.action.ReadValue<Vector2>();

            // Clamp values to fit it into the -1 to 1 range
            float clampX = Mathf.Clamp(actionValue.x, -1f, 1f);
            float clampY = Mathf.Clamp(actionValue.y, -1f, 1f);

            actionValue = new Vector2(clampX, clampY);

            OnThumbStickMoved(actionValue);
        }

        private void OnTriggerMovedAction(InputAction.CallbackContext actionContext)
        {
            float actionValue = actionContext.action.ReadValue<float>();

            // Clamp values to fit it into the 0-1 range
            actionValue = Mathf.Clamp01(actionValue);

            // The threshold is strict: 0.5 is not pressed, 0.51 is.
            _triggerPressed = actionValue > 0.5f;

            OnTriggerMoved(actionValue);
        }

        private void OnTriggerReleasedAction(InputAction.CallbackContext actionContext)
        {
            // OnTriggerMoved(0) runs before OnTriggerReleased, so subclasses see the trigger at
            // rest before the release hook.
            _triggerPressed = false;
            OnTriggerMoved(0f);
            OnTriggerReleased();
        }

        private void OnGripMovedAction(InputAction.CallbackContext actionContext)
        {
            float actionValue = actionContext.action.ReadValue<float>();

            // Clamp values to fit it into the 0-1 range
            actionValue = Mathf.Clamp01(actionValue);

            _gripPressed = actionValue > 0.5f;
            OnGripMoved(actionValue);
        }

        private void OnGripReleasedAction(InputAction.CallbackContext actionContext)
        {
            // Mirrors trigger release: the flag is cleared and value 0 is sent before
            // OnGripReleased.
            _gripPressed = false;
            OnGripMoved(0f);
            OnGripReleased();
        }

        private void OnDPadPressedAction(InputAction.CallbackContext actionContext)
        {
            Vector2 actionValue = actionContext.action.ReadValue<Vector2>();

            // Clamp values to fit it into the -1 to 1 range
            float clampX = Mathf.Clamp(actionValue.x, -1f, 1f);
            float clampY = Mathf.Clamp(actionValue.y, -1f, 1f);

            actionValue = new Vector2(clampX, clampY);

            OnDPadPressed(actionValue);
        }

        private void OnDPadReleasedAction(InputAction.CallbackContext actionContext)
        {
            // Unlike trigger and grip, no zero value is sent, so a subclass keeps the last pressed
            // value until it handles the release itself.
            OnDPadReleased();
        }

        private void OnDPadTouchedAction(InputAction.CallbackContext actionContext)
        {
            Vector2 actionValue = actionContext.action.ReadValue<Vector2>();

            // Clamp values to fit it into the -1 to 1 range
            float clampX = Mathf.Clamp(actionValue.x, -1f, 1f);
            float clampY = Mathf.Clamp(actionValue.y, -1f, 1f);

            actionValue = new Vector2(clampX, clampY);

            OnDPadTouched(actionValue);
        }

        private void OnDPadTouchedReleasedAction(InputAction.CallbackContext actionContext)
        {
            OnDPadTouchedReleased();
        }

        private void OnMenuPressedAction(InputAction.CallbackContext actionContext)
        {
            // No value is read; only performed and canceled decide the state.
            _menuPressed = true;
            OnMenuPressed();
        }

        private void OnMenuReleasedAction(InputAction.CallbackContext actionContext)
        {
            _menuPressed = false;
            OnMenuReleased();
        }

        private void OnPrimaryButtonPressedAction(InputAction.CallbackContext actionContext)
        {
            _primaryButtonPressed = true;
            OnPrimaryButtonPressed();
        }

        private void OnPrimaryButtonReleasedAction(InputAction.CallbackContext actionContext)
        {
            _primaryButtonPressed = false;
            OnPrimaryButtonReleased();
        }

        private void OnSecondaryButtonPressedAction(InputAction.CallbackContext actionContext)
        {
            _secondaryButtonPressed = true;
            OnSecondaryButtonPressed();
        }

        private void OnSecondaryButtonReleasedAction(InputAction.CallbackContext actionContext)
        {
            _secondaryButtonPressed = false;
            OnSecondaryButtonReleased();
        }

        /// <summary>
        /// Default hooks do nothing; a subclass overrides only the inputs its model reacts to.
        /// </summary>
        internal virtual void OnThumbStickMoved(Vector2 value) { }

        internal virtual void OnTriggerMoved(float value) { }

        internal virtual void OnTriggerReleased() { }

        internal virtual void OnGripMoved(float value) { }

        internal virtual void OnGripReleased() { }

        internal virtual void OnDPadPressed(Vector2 value) { }

        internal virtual void OnDPadReleased() { }

        internal virtual void OnDPadTouched(Vector2 value) { }

        internal virtual void OnDPadTouchedReleased() { }

        internal virtual void OnMenuPressed() { }

        internal virtual void OnMenuReleased() { }

        internal virtual void OnPrimaryButtonPressed() { }

        internal virtual void OnPrimaryButtonReleased() { }

        internal virtual void OnSecondaryButtonPressed() { }

        internal virtual void OnSecondaryButtonReleased() { }

        [Serializable]
        public class TransformActionPair
        {
            public Transform _transform;
            public InputActionProperty _inputAction;

            public TransformActionPair(Transform t, InputActionProperty reference)
            {
                _transform = t;
                _inputAction = reference;
            }
        }

        private void OnEnable()
        {
            // Enables only actions that received a handler in Awake.
            _activeTransformActionPairs.ForEach(x => x._inputAction.action.Enable());
        }

        private void OnDisable()
        {
            _activeTransformActionPairs.ForEach(x => x._inputAction.action.Disable());
        }

        private void OnDestroy()
        {
            // Unsubscribes with the exact delegates recorded at registration; the actions are not
            // disabled here.
            foreach (var actionData in _performedActions)
            {
                InputAction action = actionData.Item1;
                Action<InputAction.CallbackContext> callbackAction = actionData.Item2;
                action.performed -= callbackAction;
            }

            foreach (var actionData in _canceledActions)
            {
                InputAction action = actionData.Item1;
                Action<InputAction.CallbackContext> callbackAction = actionData.Item2;
                action.canceled -= callbackAction;
            }
        }

        /// <summary>
        /// Callers get the live list, so changing it changes what OnEnable and OnDisable act on.
        /// </summary>
        public List<TransformActionPair> GetActiveActions()
        {
            return _activeTransformActionPairs;
        }

        public ControllerType GetControllerType()
        {
            return _controllerType;
        }

        /// <summary>
        /// May return null when Awake found no progress bar controller.
        /// </summary>
        public I_ALRAREL_XR_ControllerModel_ProgressBar_Controller GetProgressBarController()
        {
            return _progressBarController;
        }
    }
}
