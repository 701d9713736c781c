/*
 * Slides the right-hand panel in and out from a toggle button and reports each change through
 * OnRightToggleButtonPress. Start sets two horizontal anchor positions: 0 for expanded and the
 * panel's own width for collapsed. It also sets two toggle rotations: 180 degrees for expanded and
 * 0 for collapsed. Each toggle change picks one pair, raises the event and then tweens the panel.
 * ForceCollapseRightPanel and RestoreRightPanelState let other code hide the panel for a while and
 * bring it back.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SitePlannerRightPanelView : MonoBehaviour
    {
        [SerializeField] [Required]
        private RectTransform _panelToggleButtonTransform;
        private RectTransform _rightPanelTransform;
        private Toggle _rightPanelToggle;
        public SiteplannerRightPanelState _rightPanelState { get; private set; }

        public Action<SiteplannerRightPanelState> OnRightToggleButtonPress;

        private float _expandedAnchorPosition;
        private float _collapsedAnchorPosition;

        private float _expandedToggleRotationZ;
        private float _collapsedToggleRotationZ;

        private float _currentAnchorPosition;
        private float _currentToggleRotationZ;

        public float _transitionFactor = 10f;

        private SiteplannerRightPanelState _beforeForceCollapseState;

        private void Awake()
        {
            // Start needs the Toggle found here. Without a Toggle on the button object, adding the
            // listener throws.
            _rightPanelTransform = GetComponent<RectTransform>();

            if (_panelToggleButtonTransform != null)
            {
                _rightPanelToggle = _panelToggleButtonTransform.gameObject.GetComponent<Toggle>();
            }
        }

        private void Start()
        {
            _rightPanelState = SiteplannerRightPanelState.Expanded;

            _expandedAnchorPosition = 0f;
            // Moving the panel right by sizeDelta.x shifts it by its own width. For a panel 300
            // wide, the collapsed x is 300.
            _collapsedAnchorPosition = _rightPanelTransform.sizeDelta.x;

            _expandedToggleRotationZ = 180f;
            _collapsedToggleRotationZ = 0f;

            _currentAnchorPosition = _expandedAnchorPosition;
            _currentToggleRotationZ = _expandedToggleRotationZ;

            _rightPanelTransform.anchoredPosition = new Vector2(_currentAnchorPosition, _rightPanelTransform.anchoredPosition.y);
            _panelToggleButtonTransform.localRotation = Quaternion.Euler(0, 0, _currentToggleRotationZ);

            _rightPanelToggle.onValueChanged.AddListener(HandleRightToggleButton);
        }

        private void HandleRightToggleButton(bool isToggleOpen)
        {
            if (isToggleOpen)
            {
                _rightPanelState = SiteplannerRightPanelState.Expanded;

                _currentAnchorPosition = _expandedAnchorPosition;
                _currentToggleRotationZ = _expandedToggleRotationZ;
            }
            else
            {
                _rightPanelState = SiteplannerRightPanelState.Collapsed;

                _currentAnchorPosition = _collapsedAnchorPosition;
                _currentToggleRotationZ = _collapsedToggleRotationZ;
            }

            // Listeners see the new state before the tween starts.
            OnRightToggleButtonPress?.Invoke(_rightPanelState);

            UpdateRightPanelAnchorPoistion();
        }

        public void ForceCollapseRightPanel()
        {
            // Only the state at the moment of this call is saved. Setting isOn to false runs
            // HandleRightToggleButton if the toggle was on.
            _beforeForceCollapseState = _rightPanelState;
            _rightPanelToggle.isOn = false;
        }

        public void RestoreRightPanelState()
        {
            // If the saved state is Collapsed, the panel stays collapsed.
            if(_beforeForceCollapseState == SiteplannerRightPanelState.Expanded)
            {
                _rightPanelToggle.isOn = true;
            }
        }

        public void UpdateRightPanelAnchorPoistion()
        {
            // The duration is one frame's time multiplied by _transitionFactor. At 60 fps that is
            // about 0.0167 s × 10 ≈ 0.17 s. The toggle arrow only rotates once the slide has
            // finished.
            _rightPanelTransform.DOAnchorPosX(_currentAnchorPosition, Time.deltaTime * _transitionFactor)
                .OnComplete(() =>
                {
                    _panelToggleButtonTransform.localRotation = Quaternion.Euler(0, 0, _currentToggleRotationZ);
                });
        }
    }
}
