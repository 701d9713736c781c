using Unity.XR.CoreUtils;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// This behaviour allows the player to take a small step back before yourself.
    /// It was introduced to avoid claustrophobic feelings in a VR environment and to have more possibilities in changing the size of the scene. 
    /// </summary>
    [RequireComponent(typeof(XROrigin))]
    public class ALRAREL_XR_StepBack : ALRAREL_XR_Element, I_ALRAREL_XR_StepBack
    {

        // ATTRIBUTES
        // SERIALIZE FIELDS

        [SerializeField] private float _distanceInMeter = 0.5f;
        [SerializeField] private InputActionProperty _stepBackActionLeft;
        [SerializeField] private InputActionProperty _stepBackActionRight;

        // SERIALIZE FIELDS
        // RUNTIME FIELDS
        internal XROrigin _xrOrigin;

        // RUNTIME FIELDS
        // CONSTANTS
        public const float _minDistance = 0.001f;
        public const float _maxDistance = 100f;

        // CONSTANTS
        // ATTRIBUTES


        // UNITY CALLS
        internal void Awake()
        {
            _xrOrigin = GetComponent<XROrigin>();
            Ensure.ArgumentNotNull(_xrOrigin, nameof(_xrOrigin));

            // Subscribed once here and removed in OnDestroy. Enabling the actions is handled
            // separately in OnEnable and OnDisable.
            if(_stepBackActionLeft.action != null)
                _stepBackActionLeft.action.performed += OnStepBackPerformed;
            if(_stepBackActionRight.action != null)
                _stepBackActionRight.action.performed += OnStepBackPerformed;
        }

        private void OnDestroy()
        {
            if(_stepBackActionLeft.action != null)
                _stepBackActionLeft.action.performed -= OnStepBackPerformed;
            if(_stepBackActionRight.action != null)
                _stepBackActionRight.action.performed -= OnStepBackPerformed;
        }

        private void OnStepBackPerformed(InputAction.CallbackContext actionContext)
        {
            OnStepBack();
        }

        internal void OnStepBack()
        {
            Transform xrTransform = _xrOrigin.Camera.transform;
            // y is zeroed so the player's height is unchanged, but the step shrinks when looking
            // up or down. Example: 0.5 m while looking 45° down gives forward (0, -0.707, 0.707).
            // That yields a step of (0, 0, -0.354), so only about 0.35 m back. Looking straight
            // down gives no step.
            Vector3 stepBack = -xrTransform.forward * _distanceInMeter;
            stepBack.y = 0;
            Vector3 target = xrTransform.position + stepBack;

            // Moves the origin so that the camera, not the origin, ends up at the target.
            _xrOrigin.MoveCameraToWorldLocation(target);
        }

        private void OnEnable()
        {
            // Calling enable explicitly is needed to make this work with prefab instances.
            if(_stepBackActionLeft.action != null)
                _stepBackActionLeft.action.Enable();
            if(_stepBackActionRight.action != null)
                _stepBackActionRight.action.Enable();
        }

        private void OnDisable()
        {
            // Calling disable explicitly is needed to make this work with prefab instances.
            if(_stepBackActionLeft.action != null)
                _stepBackActionLeft.action.Disable();
            if(_stepBackActionRight.action != null)
                _stepBackActionRight.action.Disable();
        }
        // UNITY CALLS
        // PUBLIC METHODS
        public float GetMoveDistance()
        {
            return _distanceInMeter;
        }

        public void SetMoveDistance(float distance)
        {
            // Only this setter clamps to 0.001–100 m, so SetMoveDistance(0) stores 0.001. The
            // serialized value is not clamped.
            distance = Mathf.Clamp(distance, _minDistance, _maxDistance);
            _distanceInMeter = distance;
        }

        // PUBLIC METHODS
    }
}
