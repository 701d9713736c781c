/*
 * Switches the site planner model between normal viewing and AR placement. Awake records the
 * model's starting parent and pose and subscribes to plane detection, ModeSwitch, the object
 * placer and the AR simulation service. Entering AR hides the model and shows the placer, plane
 * detection and the plane-find tutorial. The first detected planes swap that tutorial for the
 * placement one, a placement enables submitting, and submitting hides all placement aids. Leaving
 * AR restores the model's saved transform.
 */
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.AR;
using Zenject;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Simulation.AR;
using UnityEngine.XR.ARFoundation;

namespace Zallabex.TrainingApp.Content.Siteplanner.Simulation
{
    /// <summary>
    /// Implements the Site Planner Both AR mode requirements
    /// to work along with the base ARManager options 
    /// </summary>
    [RequireComponent(typeof(ModeSwitch))]
    public sealed class SitePlannerARManager : MonoBehaviour
    {
        [Header("Object References")]
        [SerializeField]
        private GameObject biplanar;
        [SerializeField]
        private GameObject placementTutorial;

        [Header("AR Components")]
        [SerializeField]
        private BasicObjectPlacer placer;
        [SerializeField]
        private GameObject placerHighlight;
        [SerializeField]
        private GameObject planeFindTutorial;
        [SerializeField]
        private ARPlaneManager planeManager;

        [Header("UI Components")]
        [SerializeField]
        private Button submitPosition;
        [SerializeField]
        private GameObject _arUI;

        /// <summary>
        /// Awake subscribes to this service's events, so injection must be complete by then.
        /// </summary>
        [Inject]
        private IARSimulationService _arSimulationService;

        /// <summary>
        /// Starting world pose of the model, captured in Awake and restored together with the
        /// parent by OnDisableAR.
        /// </summary>
        private Vector3 _startPos = Vector3.zero;
        private Quaternion _startRot = Quaternion.identity;

        [SerializeField]
        private float arRoughness = 0.4f;
        [SerializeField]
        private float normalRoughness = 0.2f;

        /// <summary>
        /// True once the first batch of planes has arrived. OnEnableAR clears it, and OnDisableAR
        /// sets it so the tutorials stay off outside AR.
        /// </summary>
        private bool _planeFound;
        private ModeSwitch _manager;
        private Transform _startParent;

        #region Unity Messages

        /// <summary>
        /// Setup events and initialize starting values
        /// </summary>
        private void Awake()
        {
            // The capture has to happen before any mode switch moves the model, because
            // OnDisableAR writes exactly these values back.
            _startPos = biplanar.transform.position;
            _startParent = biplanar.transform.parent;
            _startRot = biplanar.transform.rotation;

            planeManager.planesChanged += OnPlaneAdded;

            _manager = GetComponent<ModeSwitch>();
            _manager.OnEnableAR += OnEnableAR;
            _manager.OnDisableAR += OnDisableAR;

            submitPosition.onClick.AddListener(SubmitPosition);
            submitPosition.interactable = false;

            // The submit button stays disabled from Awake and each AR entry until the placer
            // reports a placement.
            placer.OnObjectPlaced += () =>
            {
                submitPosition.interactable = true;
            };

            // Mode changes from the service go to ModeSwitch.ToggleMode. This class reacts only
            // through the OnEnableAR and OnDisableAR handlers registered above.
            _arSimulationService.ARModeChanged += _manager.ToggleMode;
            _arSimulationService.ARContentHidden += HandleARContentHidden;
        }

        private void HandleARContentHidden(bool obj)
        {
            if (obj)
            {
                _arUI.gameObject.SetActive(false);
            }
            else
            {
                _arUI.gameObject.SetActive(true);
            }
        }

        // disables objects starts ar session
        private void SubmitPosition()
        {
            // Ends placement by hiding the placer, placement tutorial, highlight and all tracked
            // planes, and by stopping plane detection.
            placer.gameObject.SetActive(false);
            placementTutorial.gameObject.SetActive(false);
            planeManager.enabled = false;
            placerHighlight.SetActive(false);
            SetAllPlanesActive(false);
        }

        private void SetAllPlanesActive(bool value)
        {
            foreach (var plane in planeManager.trackables)
            {
                plane.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Triggered once a plane is detected. Moves the body up slightly to allow room for the shadow
        /// </summary>
        /// <param name="e">Plane added event arguments</param>
        private void OnPlaneAdded(ARPlanesChangedEventArgs e)
        {
            // Only the first non-empty batch of added planes is handled. Later events are ignored
            // until OnEnableAR clears the flag.
            if (_planeFound) return;
            if (e.added.Count == 0) return;
            _planeFound = true;
            planeFindTutorial.SetActive(false);
            placementTutorial.SetActive(true);

            foreach (var plane in e.added)
            {
                // Each plane in that batch is raised by 0.1 units, for example from y = 0 to y =
                // 0.1.
                plane.transform.position += Vector3.up * 0.1f;
            }
        }

        private void OnEnableAR()
        {
            // The flag is cleared before UpdateVisibility so that the plane-find tutorial appears
            // instead of the placement one.
            _planeFound = false;
            UpdateVisibility();
            submitPosition.interactable = false;
            placer.SetObjectToPlace(biplanar);
        }

        private void OnDisableAR()
        {
            // The flag is set before UpdateVisibility so both tutorials are hidden. The model is
            // then reattached to its saved parent with the saved pose and a scale of one.
            _planeFound = true;
            UpdateVisibility();
            biplanar.transform.position = _startPos;
            biplanar.transform.parent = _startParent;
            biplanar.transform.localScale = Vector3.one;
            biplanar.transform.rotation = _startRot;
        }

        /// <summary>
        /// Performs all necessary value resets 
        /// </summary>
        private void OnDestroy()
        {
            // Removes the two service subscriptions made in Awake, so the service no longer calls
            // handlers on this destroyed object.
            _arSimulationService.ARModeChanged -= _manager.ToggleMode;
            _arSimulationService.ARContentHidden -= HandleARContentHidden;
        }

        /// <summary>
        /// Various objects are referenced by the AR manager. This method sets all required references to a state
        /// based on the current AR enabled status
        /// </summary>
        private void UpdateVisibility()
        {
            // The model is shown only outside AR, while the placer, plane detection, planes and
            // highlight are shown only in AR.
            biplanar.SetActive(!_manager.IsInARMode);
            placer.gameObject.SetActive(_manager.IsInARMode);
            planeManager.enabled = _manager.IsInARMode;
            SetAllPlanesActive(_manager.IsInARMode);

            // At most one tutorial is visible: plane-find before a plane is found, placement after
            // that, and neither outside AR.
            planeFindTutorial.SetActive(_manager.IsInARMode && !_planeFound);
            placementTutorial.SetActive(_manager.IsInARMode && _planeFound);
            placerHighlight.SetActive(_manager.IsInARMode);
        }
        #endregion
    }
}
