/*
 * Configures an XRRayInteractor and its XRInteractorLineVisual for one of two ray types, interact
 * or teleport, and for a visibility mode, and it draws a reticle at the point the ray hits. Awake
 * caches the sibling components. Start creates three reticle prefabs from Resources and maps them
 * to each ray type, then OnValidate pushes the ray-type settings, masks, gradients and active
 * states into the interactor. Before each camera renders, the component asks the interactor for
 * its hit and picks a reticle: a hovered interactable's custom reticle first, otherwise the valid
 * or invalid one. It then places, turns and scales that reticle and updates the line's visibility
 * and sorting order. Controller-manager state enter and exit events show or hide the reticle, and
 * hover events set or clear the custom reticle that the render step reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR.Interaction.Toolkit;


namespace ALRAREL
{
    /// <summary>
    /// This class is supposed to extend the functionality of <see cref="XRRayInteractor"/> and
    /// <see cref="XRInteractorLineVisual"/>.
    /// It extends the visual qualities and the behaviour of the visual qualities of the ray interactor. 
    /// </summary>
    [RequireComponent(typeof(XRRayInteractor), typeof(XRInteractorLineVisual))]
    public class ALRAREL_XR_RayInteractorLine: ALRAREL_XR_BaseInteractor, I_ALRAREL_XR_RayInteractorLine
    {
        // ENUM

        /// <summary>
        /// Declares when the line is visible.
        /// </summary>
        public enum RayVisibility
        {
            /// <summary>
            /// Will always be drawn.
            /// </summary>
            Always,
        
            /// <summary>
            /// Will only be drawn when it hits on a valid target.
            /// </summary>
            ValidTarget,

            /// <summary>
            /// Will only be drawn on UI elements.
            /// </summary>
            UiOnly
        }

        /// <summary>
        /// Declares an interaction which the ray should support.
        /// </summary>
        public enum ALRAREL_RayType
        {
            /// <summary>
            /// Will be used for interaction.
            /// </summary>
            Interact,

            /// <summary>
            /// Will be used for locomotion e.g. teleportation.
            /// </summary>
            Teleport
        }
        
        
        
        
        // ENUM

        // INNER TYPES
        
        private struct RayInfo
        {
            /// <summary>
            /// Per-ray-type settings that SetRayInfo copies onto the XRRayInteractor every time
            /// OnValidate runs.
            /// </summary>
            public XRRayInteractor.LineType lineType;
            public bool enableUIInteraction;
            public bool hitClosestOnly;
            public bool keepSelectedTargetValid;
            
            public RayInfo(XRRayInteractor.LineType lineType, bool enableUIInteraction, bool hitClosestOnly, bool keepSelectedTargetValid)
            {
                this.lineType = lineType;
                this.enableUIInteraction = enableUIInteraction;
                this.hitClosestOnly = hitClosestOnly;
                this.keepSelectedTargetValid = keepSelectedTargetValid;
            }
        }

        /// <summary>
        /// Pair of reticle instances for one ray type; the interact type stores the same default
        /// instance in both slots, so valid and invalid hits show the same reticle.
        /// </summary>
        private struct Reticles
        {
            public GameObject validReticle;
            public GameObject invalidReticle;
            
            public Reticles(GameObject validReticle, GameObject invalidReticle)
            {
                this.validReticle = validReticle;
                this.invalidReticle = invalidReticle;
            }
        }
        
        // INNER TYPES
        
        // ATTRIBUTES
        // SERIALIZE FIELDS

        [SerializeField] private ALRAREL_RayType _rayType;

        /// <summary>
        /// Various options for defining when the line will be visible.
        /// </summary>
        [SerializeField] internal RayVisibility _rayVisibility = global::ALRAREL.ALRAREL_XR_RayInteractorLine.RayVisibility.Always;

        /// <summary>
        /// These are the layers which are detected by the default ray.
        /// </summary>
        [Tooltip("These are the layers which are detected by the default ray.")]
        [SerializeField] internal LayerMask _raycastLayerMask = -1;

        /// <summary>
        /// Desired enabled state of the line visual; SetLaserPointerActive writes both this flag
        /// and the component, and the visibility modes restore the line from this flag after hiding
        /// it.
        /// </summary>
        [SerializeField] internal bool _laserPointerActivated = true;

        /// <summary>
        /// Controls the line's gradient when the teleport interactor is hovering a valid target.
        /// </summary>
        [SerializeField] private Gradient _validTargetGradient;

        /// <summary>
        /// Controls the line's gradient when the teleport interactor is hovering an invalid target.
        /// </summary>
        [SerializeField] private Gradient _invalidTargetGradient;

        /// <summary>
        /// ShowReticle applies this to the reticle's Renderer and Canvas components rather than to
        /// the GameObject, so a hidden reticle still gets moved to each hit.
        /// </summary>
        [Header("Reticle"), SerializeField] internal bool _showReticle = true;

        /// <summary>
        /// How big the reticle should appear on the screen (in degrees).
        /// </summary>
        [SerializeField] private float _reticleSizeInFoVDegree = 2f;

        // SERIALIZE FIELDS
        // RUNTIME FIELDS
        internal GameObject _validTargetReticle;
        internal GameObject _invalidTargetReticle;
        /// <summary>
        /// Sorting order given to the line while the interactor has a UI raycast result; 32767 is
        /// the largest signed 16-bit value, placing the line in front of other renderers of its
        /// layer.
        /// </summary>
        private const int _uiOrderInLayer = 32767;
        /// <summary>
        /// Stays null when no ActionBasedControllerManager is found in the parents; Awake then
        /// warns, and SetupActionListeners skips all state-driven reticle toggling.
        /// </summary>
        private ActionBasedControllerManager _actionBasedControllerManager;
        
        /// <summary>
        /// Its only true, if the reticle is currently displayed.
        /// </summary>
        internal bool _reticleActive = true;
        
        /// <summary>
        /// SetRayInfo, SetRaycastLayerMask, SetLaserPointerActive and UpdateLineVisual check these
        /// for null because the editor can call OnValidate before Awake has filled them.
        /// </summary>
        internal XRRayInteractor _rayInteractor;
        internal XRInteractorLineVisual _xrInteractorLineVisual;
        private LineRenderer _lineRenderer;

        /// <summary>
        /// Reference point for UpdateReticleRotation, which turns the reticle to face away from the
        /// controller in the horizontal plane.
        /// </summary>
        private Transform _controllerModelParent;

        // RUNTIME FIELDS
        // ALRAREL INTERNALS
        internal GameObject _reticle;

        /// <summary>
        /// Set while hovering an interactable that supplies its own reticle; UpdateReticle prefers
        /// it over the valid and invalid reticles until any hover exit clears it.
        /// </summary>
        private GameObject _customReticle;
        /// <summary>
        /// Fixed settings per ray type: interact uses a straight line with UI interaction and keeps
        /// the selected target valid, while teleport uses a Bezier curve without UI interaction;
        /// both report only the closest hit.
        /// </summary>
        private Dictionary<ALRAREL_RayType, RayInfo> _rayTypeRayInfoDictionary = new Dictionary<ALRAREL_RayType, RayInfo>
        {
            { ALRAREL_RayType.Interact, new RayInfo(XRRayInteractor.LineType.StraightLine, true, true, true) },
            { ALRAREL_RayType.Teleport, new RayInfo(XRRayInteractor.LineType.BezierCurve, false, true, false) }
        };
        /// <summary>
        /// Filled once by SetupReticles in Start; before that SetReticles finds no key and leaves
        /// the valid and invalid reticle fields untouched.
        /// </summary>
        private Dictionary<ALRAREL_RayType, Reticles> _rayTypeReticleDictionary = new Dictionary<ALRAREL_RayType, Reticles>();

        // ALRAREL INTERNALS
        // ATTRIBUTES

        
        // UNITY CALLS
        internal void Awake()
        {
            base.Awake();
            _actionBasedControllerManager = GetComponentInParent<ActionBasedControllerManager>();
            _rayInteractor = GetComponent<XRRayInteractor>();
            _xrInteractorLineVisual = GetComponent<XRInteractorLineVisual>();
            _lineRenderer = GetComponent<LineRenderer>();
            _controllerModelParent = GetComponent<XRBaseController>().modelParent;
            
            // Pushes the serialized mask into the interactor as soon as it is cached, before Start
            // runs.
            SetRaycastLayerMask(_raycastLayerMask);
            
            // Setting "reticle" to null, because it causes problems with teleportation.
            // XRInteractorLineVisual may be needed for tint color.
            // It is possible to move Unitys default reticle outside of XRInteractorLineVisual.
            // Moving the reticle outside seems like an easy solution, but it might break other parts of XR-Interaction.
            if (_xrInteractorLineVisual.reticle != null)
            {
                Debug.LogWarning("reticle should be null on _xrInteractorLineVisual and will be set to null.");
                _xrInteractorLineVisual.reticle = null;
            }

            if (_actionBasedControllerManager == null)
            {
                Debug.LogWarning("_actionBasedControllerManager is not present");
            }
        }

        private void OnEnable()
        {
            // This built-in render pipeline event fires for each camera before it renders, so the
            // reticle and line update once per camera per frame.
            Camera.onPreRender += PreRender;
            
            if (_rayInteractor != null)
            {
                // The hover handlers only set or clear _customReticle; PreRender picks it up on
                // the next render.
                _rayInteractor.hoverEntered.AddListener(ChangeTeleportReticleHoverEntered);
                _rayInteractor.hoverExited.AddListener(ChangeTeleportReticleHoverExited);
            }
        }

        private void OnDisable()
        {
            // Unsubscribing here mirrors OnEnable so that the static camera event does not keep
            // calling a disabled or destroyed component.
            Camera.onPreRender -= PreRender;
            if (_rayInteractor != null)
            {
                _rayInteractor.hoverEntered.RemoveListener(ChangeTeleportReticleHoverEntered);
                _rayInteractor.hoverExited.RemoveListener(ChangeTeleportReticleHoverExited);
            }
        }

        void Start()
        {
            base.Start();
            // Order matters: the reticle instances must exist before SetReticles can map them, and
            // OnValidate then applies every setting and the current reticle state.
            SetupReticles();
            SetReticles();
            OnValidate();
        }

        void OnValidate()
        {
            base.OnValidate();
            // OnValidate runs from Start and again on each editor change, which is why the
            // listener setup removes old handlers before adding new ones.
            SetupActionListeners();
            SetRayInfo();
            SetRaycastLayerMask(_raycastLayerMask);
            SetCurrentReticleActive(_reticleActive);
            SetLaserPointerActive(_laserPointerActivated);
            SetReticles();
        }
        
        // UNITY CALLS

        // PRIVATE METHODS
        private void PreRender(Camera camera)
        {
            // On a hit, the reticle and line follow the hit's validity; without a hit, the line is
            // treated as invalid and the current reticle is hidden and forgotten.
            if (_rayInteractor.TryGetHitInfo(
                out Vector3 position, out Vector3 normal, out int posInLine, out bool isValidTarget))
            {
                UpdateReticle(camera, position, normal, isValidTarget);
                UpdateLineVisual(isValidTarget);
            }
            else
            {
                UpdateLineVisual(false);
                if (_reticle != null)
                {
                    _reticle.SetActive(false);
                    // Clearing the reference makes SetCurrentReticle treat the next reticle as
                    // new, so it is activated again on the next hit.
                    _reticle = null;
                }
            }
        }
        
        internal void UpdateLineVisual(bool isValidTarget)
        {
            // A current UI raycast result means the ray points at UI, and the line is then sorted
            // in front with _uiOrderInLayer.
            bool isEventSystemActive =
                _rayInteractor != null &&
                _rayInteractor.TryGetCurrentUIRaycastResult(out RaycastResult raycastResult);
            _lineRenderer.sortingOrder = isEventSystemActive ? _uiOrderInLayer : 0;
            
            switch (_rayVisibility)
            {
                // Any value outside the enum falls through to Always: the line keeps whatever
                // enabled state was last set.
                default:
                case RayVisibility.Always: break;
                // On a valid hit the line returns to the stored laser pointer flag; on an invalid
                // hit it is disabled without changing that flag, so it can come back later.
                case RayVisibility.ValidTarget:
                    if (isValidTarget)
                    {
                        SetLaserPointerActive(_laserPointerActivated);
                    }
                    else if (_xrInteractorLineVisual != null)
                    {
                        _xrInteractorLineVisual.enabled = false;
                    }
                    break;
                case RayVisibility.UiOnly:
                    if (isValidTarget)
                    {
                        // Outside play mode a valid hit counts as a UI hit, so the line stays
                        // visible while editing.
                        if (!Application.isPlaying)
                        {
                            isEventSystemActive = true;
                        }
                        if (isEventSystemActive)
                        {
                            SetLaserPointerActive(_laserPointerActivated);
                        }
                        else if (_xrInteractorLineVisual != null)
                        {
                            _xrInteractorLineVisual.enabled = false;
                        }
                    }
                    else if (_xrInteractorLineVisual != null)
                    {
                        _xrInteractorLineVisual.enabled = false;
                    }

                    break;
            }
        }

        private void UpdateReticle(Camera camera, Vector3 position, Vector3 normal, bool isValidTarget)
        {
            // Selection order is custom reticle, then valid reticle on a valid hit, then invalid
            // reticle; for the interact type the last two are the same default instance.
            GameObject reticleToUse = _invalidTargetReticle;
            if (_customReticle != null)
            {
                reticleToUse = _customReticle;
            }
            else if(isValidTarget)
            {
                reticleToUse = _validTargetReticle;
            }
            
            // SetCurrentReticle requires a non-null reticle, so this path depends on Start having
            // filled the reticle fields.
            SetCurrentReticle(reticleToUse);
            UpdateReticlePosition(position, normal);
            UpdateReticleRotation();
            UpdateReticleSize(camera, position, reticleToUse);
        }
        
        private void UpdateReticleRotation()
        {
            if (_reticle != null && _controllerModelParent != null)
            {
                // The offset from controller to reticle is flattened to the horizontal plane so
                // that the added turn is a yaw only.
                Vector3 distance = _reticle.transform.position - _controllerModelParent.position;
                distance.y = 0f;
                // UpdateReticlePosition reassigns up just before this each frame, so the
                // multiplication does not build up across frames.
                _reticle.transform.rotation *= Quaternion.LookRotation(distance, Vector3.up);
            }
        }

        private void UpdateReticleSize(Camera camera, Vector3 position, GameObject reticleToUse)
        {
            // A canvas scaler on the reticle takes priority; the game object scaler is only used
            // when no canvas scaler is found.
            var scaleScript = reticleToUse.GetComponentInChildren<ALRAREL_XR_CanvasScaler>();
            var gameObjectScaler = reticleToUse.GetComponentInChildren<ALRAREL_XR_GameObjectScaler>();
            if(scaleScript != null)
            {
                // The square root of the distance from the ray interactor's transform, capped at
                // 2: a 0.25 m hit gives 0.5, a 1 m hit gives 1, and a 9 m hit gives 3, which is
                // capped to 2.
                float distanceToCamera =
                    Mathf.Sqrt(Vector3.Distance(_rayInteractor.transform.position, position));
                distanceToCamera = Mathf.Min(2, distanceToCamera);
                
                scaleScript.UpdateTransform(camera, _reticleSizeInFoVDegree, distanceToCamera);
            }
            else if (gameObjectScaler != null)
            {
                gameObjectScaler.UpdateScale(camera);
            }
        }

        private void SetupReticles()
        {
            // All three prefabs must exist in a Resources folder under Reticles; each is checked
            // for null before it is instantiated.
            GameObject validTeleportationReticle =
                Resources.Load<GameObject>("Reticles/TeleportationReticleValidPrefab");
            GameObject invalidTeleportationReticle =
                Resources.Load<GameObject>("Reticles/TeleportationReticleInvalidPrefab");
            GameObject defaultReticle =
                Resources.Load<GameObject>("Reticles/DefaultReticlePrefab");
            
            Ensure.ArgumentNotNull(validTeleportationReticle, nameof(validTeleportationReticle));
            Ensure.ArgumentNotNull(invalidTeleportationReticle, nameof(invalidTeleportationReticle));
            Ensure.ArgumentNotNull(defaultReticle, nameof(defaultReticle));

            // Instances become children of this object and start inactive until SetCurrentReticle
            // activates one of them.
            GameObject validTeleportationInstance = Instantiate(validTeleportationReticle, transform);
            GameObject invalidTeleportationInstance = Instantiate(invalidTeleportationReticle, transform);
            GameObject defaultReticleInstance = Instantiate(defaultReticle, transform);
            
            validTeleportationInstance.SetActive(false);
            invalidTeleportationInstance.SetActive(false);
            defaultReticleInstance.SetActive(false);

            var hand = GetHand();
            // The search passes true to include inactive objects because the instances were just
            // deactivated; each reticle needs the hand to read its thumbstick.
            validTeleportationInstance.GetComponentInChildren<I_ALRAREL_XR_Reticle>(true).SetHand(hand);
            invalidTeleportationInstance.GetComponentInChildren<I_ALRAREL_XR_Reticle>(true).SetHand(hand);
            defaultReticleInstance.GetComponentInChildren<I_ALRAREL_XR_Reticle>(true).SetHand(hand);

            // Dictionary.Add throws on a duplicate key, so this method can run only once, which is
            // why it is called from Start and not from OnValidate.
            _rayTypeReticleDictionary.Add(
                ALRAREL_RayType.Interact, new Reticles(defaultReticleInstance, defaultReticleInstance));
            _rayTypeReticleDictionary.Add(
                ALRAREL_RayType.Teleport, new Reticles(
                    validTeleportationInstance, invalidTeleportationInstance));
        }

        private void SetReticles()
        {
            // Guards the OnValidate calls made before Start, when the dictionary is still empty.
            if (_rayTypeReticleDictionary.ContainsKey(_rayType))
            {
                _validTargetReticle = _rayTypeReticleDictionary[_rayType].validReticle;
                _invalidTargetReticle = _rayTypeReticleDictionary[_rayType].invalidReticle;
            }
        }

        private void UpdateReticlePosition(Vector3 position, Vector3 normal)
        {
            if (_reticle != null)
            {
                _reticle.transform.position = position;
                // Aligns the reticle's up axis with the surface normal, which also resets its
                // rotation before UpdateReticleRotation adds the yaw.
                _reticle.transform.up = normal;
            }
        }

        public void SetLaserPointerActive(bool activated)
        {
            // The flag is stored even when the line visual is missing, so later calls can restore
            // it.
            _laserPointerActivated = activated;
            if (_xrInteractorLineVisual != null)
            {
                _xrInteractorLineVisual.enabled = activated;
            }
        }
        
        private void SetRayInfo()
        {
            if (_rayInteractor != null)
            {
                // Copies the current type's settings on every OnValidate, so changing _rayType in
                // the inspector reconfigures the interactor immediately.
                _rayInteractor.lineType = _rayTypeRayInfoDictionary[_rayType].lineType;
                _rayInteractor.enableUIInteraction = _rayTypeRayInfoDictionary[_rayType].enableUIInteraction;
                _rayInteractor.hitClosestOnly = _rayTypeRayInfoDictionary[_rayType].hitClosestOnly;
                _rayInteractor.keepSelectedTargetValid= _rayTypeRayInfoDictionary[_rayType].keepSelectedTargetValid;
                
                // interactionLayerMask & raycastLayerMask are stored in the XRRayInteractor.
                SetInteractionLayerMask(_interactionLayerMask);
                SetRaycastLayerMask(_raycastLayerMask);
            }

            if (_xrInteractorLineVisual != null)
            {
                // The line visual switches between these gradients depending on whether the
                // hovered target is valid.
                _xrInteractorLineVisual.validColorGradient = _validTargetGradient;
                _xrInteractorLineVisual.invalidColorGradient = _invalidTargetGradient;
            }
        }
        
        private void SetupActionListeners()
        {
            if (_actionBasedControllerManager != null)
            {
                // Removing before adding keeps each handler registered once, however often
                // OnValidate runs.
                RemoveOldListeners();
                AddNewListeners();
            }
        }

        private void AddNewListeners()
        {
            // Leaving any of the three states hides the reticle, but only entering the state that
            // matches the ray type shows it again.
            _actionBasedControllerManager.selectState.onExit.AddListener(SetReticleInactive);
            _actionBasedControllerManager.teleportState.onExit.AddListener(SetReticleInactive);
            _actionBasedControllerManager.interactState.onExit.AddListener(SetReticleInactive);
            
            switch (_rayType)
            {
                case ALRAREL_RayType.Interact:
                {
                    _actionBasedControllerManager.selectState.onEnter.AddListener(SetReticleActive);
                    _actionBasedControllerManager.selectState.onEnter.AddListener(CheckRayVisibility);
                }
                    break;
                case ALRAREL_RayType.Teleport:
                {
                    _actionBasedControllerManager.teleportState.onEnter.AddListener(SetReticleActive);
                    _actionBasedControllerManager.teleportState.onEnter.AddListener(CheckRayVisibility);
                }
                    break;
            }
        }

        private void CheckRayVisibility(ActionBasedControllerManager.StateId arg0)
        {
            // Re-enables the line from the stored flag on state entry, undoing a hide made by the
            // visibility modes.
            SetLaserPointerActive(_laserPointerActivated);
        }

        private void RemoveOldListeners()
        {
            _actionBasedControllerManager.selectState.onExit.RemoveListener(SetReticleInactive);
            _actionBasedControllerManager.teleportState.onExit.RemoveListener(SetReticleInactive);
            _actionBasedControllerManager.interactState.onExit.RemoveListener(SetReticleInactive);
            
            // Enter handlers are removed for both types, so switching _rayType leaves no handler
            // from the old type behind.
            _actionBasedControllerManager.selectState.onEnter.RemoveListener(SetReticleActive);
            _actionBasedControllerManager.selectState.onEnter.RemoveListener(CheckRayVisibility);
            
            _actionBasedControllerManager.teleportState.onEnter.RemoveListener(SetReticleActive);
            _actionBasedControllerManager.teleportState.onEnter.RemoveListener(CheckRayVisibility);
        }

        private void SetReticleActive(ActionBasedControllerManager.StateId arg0)
        {
            SetCurrentReticleActive(true);
        }

        private void SetReticleInactive(ActionBasedControllerManager.StateId arg0)
        {
            SetCurrentReticleActive(false);
        }
        
        private void ChangeTeleportReticleHoverExited(HoverExitEventArgs arg0)
        {
            // Any hover exit clears the custom reticle, even an exit from a different interactable
            // than the one that set it.
            _customReticle = null;
        }

        private void ChangeTeleportReticleHoverEntered(HoverEnterEventArgs arg0)
        {
            // Hovering an interactable without a custom reticle keeps any custom reticle already
            // set.
            GameObject reticleToSet = arg0.interactable.customReticle;
            if (reticleToSet != null)
            {
                _customReticle = reticleToSet;
            }
        }
        
        private void SetCurrentReticle(GameObject reticle)
        {
            Ensure.ArgumentNotNull(reticle, nameof(reticle));

            bool newReticle = !reticle.Equals(_reticle);
            // Nothing is done when the reticle is unchanged and its active state already matches
            // _reticleActive.
            if (!newReticle && IsCurrentReticleActive() == _reticleActive)
            {
                return;
            }

            // The previous reticle is hidden only when it is being replaced by a different one.
            if (_reticle != null && newReticle)
            {
                _reticle.SetActive(false);
            }

            _reticle = reticle;
            SetCurrentReticleActive(_reticleActive);
        }
        
        private void SetCurrentReticleActive(bool active)
        {
            _reticleActive = active;
            // After any change in active state, ShowReticle reapplies the renderer and canvas
            // flags to the current reticle.
            if (_reticle != null && _reticle.activeSelf != active)
            {
                _reticle.SetActive(active);
            }
            ShowReticle(_showReticle);
        }

        private bool IsCurrentReticleActive()
        {
            return _reticle != null && _reticle.activeSelf;
        }
        
        // PRIVATE METHODS

        // PUBLIC METHODS
        public void SetRaycastLayerMask(LayerMask mask)
        {
            _raycastLayerMask = mask;
            if (_rayInteractor != null)
            {
                _rayInteractor.raycastMask = mask;
            }
        }
        
        public void ShowReticle(bool show)
        {
            _showReticle = show;
            if (_reticle != null)
            {
                // This switches components rather than the GameObject, leaving the reticle's
                // active state to SetCurrentReticleActive.
                _reticle.GetComponentsInChildren<Renderer>().ToList().ForEach(x => x.enabled = show);
                _reticle.GetComponentsInChildren<Canvas>().ToList().ForEach(x => x.enabled = show);
            }
        }
        
        public void SetRayVisibility(RayVisibility rayVisibility)
        {
            _rayVisibility = rayVisibility;
        }

        public void SetRayVisibility(int rayVisibility)
        {
            // Values 0, 1 and 2 map to Always, ValidTarget and UiOnly; any other number is stored
            // unchanged and handled like Always by UpdateLineVisual.
            SetRayVisibility((RayVisibility)rayVisibility);
        }

        public bool GetLaserPointerActiv()
        {
            return _laserPointerActivated;
        }

        public bool TryGetHitInfo(out RaycastHit hit)
        {
            if (_rayInteractor != null)
            {
                // Reports only 3D physics hits; UI hits are not covered.
                return _rayInteractor.TryGetCurrent3DRaycastHit(out hit);
            }
            
            // Without an interactor, returns false and a default hit.
            hit = new RaycastHit();
            return false;
        }
        
        // PUBLIC METHODS
    }
}
