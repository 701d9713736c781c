/*
 * Turns a reticle's rotation target toward the direction of its hand's thumbstick, and only while
 * the teleportation provider has rotation enabled. Awake finds the locomotion component in a
 * parent, takes its teleportation provider, uses this object as the target if none is set, and
 * records the target's starting local rotation. SetHand must be called before Update applies any
 * rotation; the ray interactor line does this when it creates reticles.
 */
using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// Is used to give a reticle rotational functionality.
    /// </summary>
    public class ALRAREL_XR_Reticle : ALRAREL_XR_Element, I_ALRAREL_XR_Reticle
    {
        // ATTRIBUTES
        // SERIALIZE FIELDS

        [SerializeField] internal GameObject _rotationTarget;

        // SERIALIZE FIELDS
        // RUNTIME FIELDS
        private Quaternion _initialRotation;
        private I_ALRAREL_XR_TeleportationProvider _teleportationProvider;
        internal I_ALRAREL_XR_Hand _hand;

        // RUNTIME FIELDS
        // ATTRIBUTES


        // UNITY CALLS
        private void Awake()
        {
            var alrarelLocomotion = GetComponentInParent<I_ALRAREL_XR_Locomotion>();
            Ensure.ArgumentNotNull(alrarelLocomotion, nameof(alrarelLocomotion));

            _teleportationProvider = alrarelLocomotion.GetTeleportationProvider();

            if (_rotationTarget == null)
            {
                _rotationTarget = gameObject;
            }

            // The stored rotation is kept so that Update applies the thumbstick yaw on top of the
            // prefab's own rotation.
            _initialRotation = _rotationTarget.transform.localRotation;
        }

        private void Update()
        {
            // A target that is this object is never toggled, because deactivating it would also
            // stop this Update.
            bool gameObjectEqualRotationObject = _rotationTarget == gameObject;

            bool isRotationEnabled = _teleportationProvider.GetRotationEnabled();
            // not enough to turn on the gameObject, because the hierarchy should stay as it is.
            if(_rotationTarget != null && _rotationTarget.activeSelf != isRotationEnabled && !gameObjectEqualRotationObject)
            {
                _rotationTarget.SetActive(isRotationEnabled);
            }

            if (_rotationTarget != null && _hand != null && isRotationEnabled)
            {
                ALRAREL_XR_Hand.Side side = _hand.GetSide();
                Vector2 direction = _teleportationProvider.GetThumbstickRotationDirection(side);
                // Zero input keeps the last rotation instead of snapping back.
                if(direction != Vector2.zero)
                {
                    // The stick's x and y become world x and z: pushing right (1, 0) faces +x, a
                    // 90 degree yaw, and pushing forward (0, 1) faces +z.
                    var targetRotation =
                        Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y), transform.up);
                    // initial rotation to preserve rotations from the alrarelReticle
                    _rotationTarget.transform.localRotation = _initialRotation * targetRotation;
                }
            }
        }
        // UNITY CALLS

        // PUBLIC METHODS
        public GameObject GetRotationTarget()
        {
            return _rotationTarget;
        }
        
        public void SetRotationTarget(GameObject target)
        {
            Ensure.ArgumentNotNull(target, nameof(target));
            _rotationTarget = target;
        }

        public void SetHand(I_ALRAREL_XR_Hand hand)
        {
            Ensure.ArgumentNotNull(hand, nameof(hand));
            _hand = hand;
        }

        public I_ALRAREL_XR_Hand GetHand()
        {
            return _hand;
        }
        // PUBLIC METHODS
    }
}
