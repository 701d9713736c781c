/*
 * Shows the navigation-mesh visualizer among this object's children while either hand's controller
 * manager is in its teleport state, and hides it only when neither manager's teleport state is
 * enabled. OnEnable subscribes the same two handlers to the enter and exit events of both
 * managers, and OnDisable removes them. If either inspector reference is empty, both methods skip
 * all wiring and log a warning. The visualizer is looked up once in Awake, so it has to be among
 * the children before teleport events arrive.
 */
using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// Used for requesting visualization of the navigation mesh when teleport is enabled.
    /// </summary>
    public class ALRAREL_XR_NavMeshTeleportationArea : ALRAREL_XR_Element, I_ALRAREL_XR_NaveMeshTeleportationArea
    {
        #region Fields

        /// <summary>
        /// Both manager references must be assigned; if either one is null, no listeners are added
        /// for either hand.
        /// </summary>
        [SerializeField]
        private ActionBasedControllerManager _leftHandControllerManager;
        [SerializeField]
        private ActionBasedControllerManager _rightHandControllerManager;

        /// <summary>
        /// Resolved once in Awake, including inactive children, and not looked up again afterwards.
        /// </summary>
        private I_ALRAREL_XR_NavMeshVisualizer _navMeshVisualizer;

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            _navMeshVisualizer = GetComponentInChildren<I_ALRAREL_XR_NavMeshVisualizer>(true);
        }

        private void OnEnable()
        {
            // Both sides feed the same handlers because the state ID argument is ignored, so
            // teleporting with either hand shows the mesh.
            if (_leftHandControllerManager != null && _rightHandControllerManager != null)
            {
                _leftHandControllerManager.teleportState.onEnter.AddListener(OnTeleportStateEntered);
                _rightHandControllerManager.teleportState.onEnter.AddListener(OnTeleportStateEntered);

                _leftHandControllerManager.teleportState.onExit.AddListener(OnTeleportStateExited);
                _rightHandControllerManager.teleportState.onExit.AddListener(OnTeleportStateExited);
            }
            else
            {
                Debug.LogWarningFormat("Set references for _leftHandControllerManager and _rightHandControllerManager in the inspector on {0}.", name, transform);
            }
        }

        private void OnDisable()
        {
            // Mirrors OnEnable so that listeners are neither left attached nor added twice when
            // the component is disabled and enabled again.
            if (_leftHandControllerManager != null && _rightHandControllerManager != null)
            {
                _leftHandControllerManager.teleportState.onEnter.RemoveListener(OnTeleportStateEntered);
                _rightHandControllerManager.teleportState.onEnter.RemoveListener(OnTeleportStateEntered);

                _leftHandControllerManager.teleportState.onExit.RemoveListener(OnTeleportStateExited);
                _rightHandControllerManager.teleportState.onExit.RemoveListener(OnTeleportStateExited);
            }
            else
            {
                Debug.LogWarningFormat("Set references for _leftHandControllerManager and _rightHandControllerManager in the inspector on {0}.", name, transform);
            }
        }

        #endregion

        #region Methods

        private void OnTeleportStateEntered(ActionBasedControllerManager.StateId stateID)
        {
            ShowNavMeshTeleportationArea(true);
        }

        private void OnTeleportStateExited(ActionBasedControllerManager.StateId stateID)
        {
            ShowNavMeshTeleportationArea(false);
        }

        /// <summary>
        /// Showing happens on any enter, but hiding is held back while the other hand's teleport
        /// state is still enabled. For example, if left enters, then right enters, then left exits,
        /// the right state is still enabled and the mesh stays visible; it is hidden only after
        /// both states are no longer enabled.
        /// </summary>
        private void ShowNavMeshTeleportationArea(bool show)
        {
            if (show)
            {
                _navMeshVisualizer.ShowMesh(show);
            }
            else
            {
                if (!_leftHandControllerManager.teleportState.enabled && !_rightHandControllerManager.teleportState.enabled)
                {
                    _navMeshVisualizer.ShowMesh(show);
                }
            }
        }

        #endregion
    }
}
