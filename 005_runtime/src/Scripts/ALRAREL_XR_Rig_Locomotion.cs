/*
 * Switches between locomotion schemes on the rig. Awake finds a snap turn provider, a
 * teleportation provider and a step-back component among the children. Start and OnValidate
 * reapply the three serialized settings in order: type, backwards mode, then teleportation layer
 * mask. The type turns snap turning and teleportation on or off together, the backwards mode
 * enables either the snap turn provider's turn-around or step-back, and the layer mask is
 * forwarded to the teleportation provider. The setters store the value before touching components,
 * so values set before Awake are applied later by Start.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public class ALRAREL_XR_Locomotion: ALRAREL_XR_Element, I_ALRAREL_XR_Locomotion
    {
        [SerializeField] private LocomotionType _locomotionType = LocomotionType.TELEPORT;
        /// <summary>
        /// Hidden in the inspector but still serialized and reapplied by OnValidate.
        /// </summary>
        [SerializeField] [HideInInspector] private BackwardsMode _teleportationBackwardsMode = BackwardsMode.STEP_BACK;
        [SerializeField] private InteractionLayerMask _teleportationLayerMask;
        // For snap turn
        private ActionBasedSnapTurnProvider _snapTurnProvider;
        // For teleporting
        private I_ALRAREL_XR_TeleportationProvider _teleportationProvider;
        private I_ALRAREL_XR_StepBack _stepBack;

        public void Awake()
        {
            _snapTurnProvider = GetComponentInChildren<ActionBasedSnapTurnProvider>(true);
            _teleportationProvider = GetComponentInChildren<I_ALRAREL_XR_TeleportationProvider>(true);
            _stepBack = GetComponentInChildren<I_ALRAREL_XR_StepBack>(true);
            Ensure.ArgumentNotNull(_snapTurnProvider, "_snapTurnProvider");
            Ensure.ArgumentNotNull(_teleportationProvider, "_teleportationProvider");
            Ensure.ArgumentNotNull(_stepBack, "_stepBack");
        }

        private void Start()
        {
            // Editor OnValidate can run before Awake while the components are null, so Start
            // applies the settings again.
            OnValidate();
        }

        private void OnValidate()
        {
            SetLocomotionType(_locomotionType);
            SetBackwardsMode(_teleportationBackwardsMode);
            SetTeleportationLayerMask(_teleportationLayerMask);
        }

        public void SetLocomotionType(LocomotionType type)
        {
            // Logs only on a change, so reapplying the same value is silent.
            if (type != _locomotionType)
            {
                Debug.Log($"Locomotion type changed to '{type}'");
            }
            _locomotionType = type;
            if (_snapTurnProvider == null || _teleportationProvider == null) return;

            switch (type)
            {
                case LocomotionType.TELEPORT:
                    // Teleport mode keeps snap turning on alongside teleportation.
                    _snapTurnProvider.enabled = true;
                    _teleportationProvider.Enable(true);
                    break;
                case LocomotionType.CONTINUOUS:
                    // Continuous mode turns off both, and no continuous move provider is handled
                    // here.
                    _snapTurnProvider.enabled = false;
                    _teleportationProvider.Enable(false);
                    break;
                default:
                    // Reached only for values outside the enum, such as a cast integer 2, and the
                    // components keep their previous state.
                    Debug.LogError($"Unknown locomotion type '{type}'");
                    break;
            }
        }

        public void SetBackwardsMode(BackwardsMode mode)
        {
            if (_teleportationBackwardsMode != mode)
            { 
                Debug.Log($"Backwards mode changed to '{mode}'"); 
            }
            _teleportationBackwardsMode = mode;
            if (_snapTurnProvider == null || _stepBack == null) return;
            // Both options are cleared first so at most one is on: switching from STEP_BACK to
            // TURN_AROUND disables step-back, then enables turn-around.
            _snapTurnProvider.enableTurnAround = false;
            _stepBack.Enable(false);
            switch (mode)
            {
                case BackwardsMode.TURN_AROUND:
                    _snapTurnProvider.enableTurnAround = true;
                    break;
                case BackwardsMode.STEP_BACK:
                    _stepBack.Enable(true);
                    break;
                default:
                    // An unknown mode leaves both options off.
                    Debug.LogError($"Unknown teleportation backwards mode '{mode}'");
                    break;
            }
        }

        /// <summary>
        /// Internal so LanlaDor.SetTeleportationLayerMask can forward to it.
        /// </summary>
        internal void SetTeleportationLayerMask(InteractionLayerMask layerMask)
        {
            _teleportationLayerMask = layerMask;
            if (_teleportationProvider != null)
            {
                _teleportationProvider.SetTeleportationLayerMask(layerMask);
            }
        }

        public LocomotionType GetLocomotionType()
        {
            return _locomotionType;
        }

        public BackwardsMode GetTeleportationBackwardsMode()
        {
            return _teleportationBackwardsMode;
        }

        public I_ALRAREL_XR_TeleportationProvider GetTeleportationProvider()
        {
            return _teleportationProvider;
        }

        public ActionBasedSnapTurnProvider GetSnapTurnProvider()
        {
            return _snapTurnProvider;
        }

        public I_ALRAREL_XR_StepBack GetStepBack()
        {
            return _stepBack;
        }

        public enum LocomotionType
        {
            /// <summary>
            /// Unity serializes enums as integers, so TELEPORT is stored as 0 and CONTINUOUS as 1.
            /// </summary>
            TELEPORT, CONTINUOUS
        }

        public enum BackwardsMode
        {
            TURN_AROUND, STEP_BACK
        }
    }
}
