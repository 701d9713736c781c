/*
 * Resizes the simulation scene rectangle and its cut-out child when the right panel opens or
 * closes and when the screen changes. It tells listeners such as SiteScenePresenter when the
 * camera viewports must be recomputed. Start takes the authored offsets as the layout used while
 * the right panel is expanded, and derives a wider, mirrored layout for when it is collapsed.
 * UpdateSiteSimulationScreen applies the matching offsets and raises the two camera events around
 * the change. The view also hides the virtual joystick in AR mode and brings it back afterwards.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SiteSimulationView : MonoBehaviour
    {
        private SitePlannerRightPanelView _sitePlannerRightPanelView;
        private SitePlannerScreenOrientation _sitePlannerScreenOrientation;
        private SiteplannerXRPanelView _siteplannerXrPanelView;

        private RectTransform _sceneViewRectTransform;

        [SerializeField] [Required]
        private RectTransform _cutOutArea;

        [SerializeField] [Required]
        private RectTransform _virtualJoystick;

        [SerializeField] [Required] 
        private Camera _SimulationCamera;

        [SerializeField] [Required] 
        private Camera _ARCamera;

        /// <summary>
        /// "Collapsed" and "Expanded" describe the simulation rect's own width. Its collapsed
        /// offsets are used while the right panel is expanded, and the other way round.
        /// </summary>
        private Vector2 _maskingParentPanelOffsetMaxCollapsed;
        private Vector2 _maskingChildPanelOffsetMaxCollapsed;
        private Vector2 _maskingParentPanelOffsetMaxExpanded;
        private Vector2 _maskingChildPanelOffsetMaxExpanded;
        private Vector2 _maskingParentPanelOffsetMaxCurrent;
        private Vector2 _maskingChildPanelOffsetMaxCurrent;

        public Action OnUpdateSiteSimulationScreenRectUpdate;
        public Action OnCameraRectUpdateForScreenOrientationChange;
        /// <summary>
        /// Stores the joystick's visibility when AR mode starts; the flag starts as false.
        /// </summary>
        private bool _virtualJoyStickActiveState;

        /// <summary>
        /// Zenject calls this method. Start and OnDestroy use the three references it stores, so it
        /// must run before Start.
        /// </summary>
        [Inject]
        public void Setup([NotNull] SitePlannerRightPanelView sitePlannerRightPanelView,
            [NotNull] SiteplannerXRPanelView siteplannerXrPanelView,
            [NotNull] SitePlannerScreenOrientation sitePlannerScreenOrientation)
        {
            _sitePlannerRightPanelView = sitePlannerRightPanelView ?? throw new ArgumentNullException(nameof(sitePlannerRightPanelView));
            _siteplannerXrPanelView = siteplannerXrPanelView ?? throw new ArgumentNullException(nameof(siteplannerXrPanelView));
            _sitePlannerScreenOrientation = sitePlannerScreenOrientation ??
                                            throw new ArgumentNullException(nameof(sitePlannerScreenOrientation));
        }

        private void Awake()
        {
            _sceneViewRectTransform = GetComponent<RectTransform>();
        }

        private void Start()
        {
            _maskingParentPanelOffsetMaxCollapsed = _sceneViewRectTransform.offsetMax;
            _maskingChildPanelOffsetMaxCollapsed = _cutOutArea.offsetMax;

            // Negating offsetMin.x mirrors the left inset on the right. For example, offsetMin.x
            // 40 gives offsetMax.x -40, so the rect ends 40 units from each side edge of its
            // anchors.
            _maskingParentPanelOffsetMaxExpanded = new Vector2(-1 * _sceneViewRectTransform.offsetMin.x,
                _sceneViewRectTransform.offsetMax.y);
            _maskingChildPanelOffsetMaxExpanded = new Vector2(-1 * _cutOutArea.offsetMin.x, _cutOutArea.offsetMax.y);

            _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxCollapsed;
            _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxCollapsed;

            // Both handlers apply the offsets set above.
            _sitePlannerRightPanelView.OnRightToggleButtonPress += HandleRightToggleButton;
            _sitePlannerScreenOrientation.OnScreenOrientationChanged += HandleScreenChange;

            // This is treated as a finished screen change, so the offsets are applied and a camera
            // rect update follows 0.05 s later.
            UpdateSiteSimulationScreen(true);
            _virtualJoystick.anchoredPosition = new Vector2(_virtualJoystick.anchoredPosition.x, 50f);
        }

        private void OnDestroy()
        {
            _sitePlannerRightPanelView.OnRightToggleButtonPress -= HandleRightToggleButton;
            _sitePlannerScreenOrientation.OnScreenOrientationChanged -= HandleScreenChange;
        }

        private void HandleScreenChange(bool isScreenChanged)
        {
            UpdateSiteSimulationScreen(isScreenChanged);
        }

        private void HandleRightToggleButton(SiteplannerRightPanelState rightPanelState)
        {
            // When the right panel is collapsed, the wider layout is used.
            if (rightPanelState == SiteplannerRightPanelState.Collapsed)
            {
                _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxExpanded;
                _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxExpanded;
            }
            else
            {
                _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxCollapsed;
                _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxCollapsed;
            }

            // With false, the orientation event fires first, then the offsets are applied, and the
            // line below raises the rect update right away.
            UpdateSiteSimulationScreen(false);

            OnUpdateSiteSimulationScreenRectUpdate?.Invoke();
        }

        private void UpdateCameraRect()
        {
            OnUpdateSiteSimulationScreenRectUpdate?.Invoke();
        }

        public void SetCameraViewPortRect(float posX, float posY, float camRectWidth, float camRectHeight)
        {
            _SimulationCamera.rect = new Rect(posX, posY, camRectWidth, camRectHeight);
            _ARCamera.rect = new Rect(posX, posY, camRectWidth, camRectHeight);
        }

        public int SimulationCameraCullingMask
        {
            get { return _SimulationCamera.cullingMask; }
            set { _SimulationCamera.cullingMask = value; }
        }

        public int ARCameraCullingMask
        {
            get { return _ARCamera.cullingMask; }
            set { _ARCamera.cullingMask = value; }
        }

        /// <summary>
        /// A layout update is forced first, so the corners reflect offsets set earlier in the same
        /// frame. The array comes in GetWorldCorners order: bottom-left, top-left, top-right,
        /// bottom-right.
        /// </summary>
        public Vector3[] GetSiteSimulationViewRectBounds()
        {
            _sceneViewRectTransform.ForceUpdateRectTransforms();

            var bounds = new Vector3[4];
            _sceneViewRectTransform.GetWorldCorners(bounds);

            return bounds;
        }

        /// <summary>
        /// The saved flag starts as false, so a call with false before any call with true leaves
        /// the joystick inactive.
        /// </summary>
        public void UpdateJoyStickState(bool isInArMode)
        {
            if (isInArMode)
            {
                _virtualJoyStickActiveState = _virtualJoystick.gameObject.activeSelf;
                _virtualJoystick.gameObject.SetActive(false);
                return;
            }

            _virtualJoystick.gameObject.SetActive(_virtualJoyStickActiveState);
        }

        /// <summary>
        /// SitePlannerScreenOrientation calls this with false when a resize begins and with true
        /// once the aspect ratio has settled. With false, both cameras are first reset through
        /// OnCameraRectUpdateForScreenOrientationChange. With true, UpdateCameraRect is scheduled
        /// 0.05 s later, and it raises OnUpdateSiteSimulationScreenRectUpdate.
        /// </summary>
        public void UpdateSiteSimulationScreen(bool isScreenChanged)
        {
            if (!isScreenChanged)
            {
                OnCameraRectUpdateForScreenOrientationChange?.Invoke();
            }

            _sceneViewRectTransform.offsetMax = _maskingParentPanelOffsetMaxCurrent;
            _cutOutArea.offsetMax = _maskingChildPanelOffsetMaxCurrent;

            if (isScreenChanged)
            {
                Invoke(nameof(UpdateCameraRect), 0.05f);
            }
        }
    }
}
