/*
 * Connects a Unity play/pause toggle and a position slider to a presenter that is built when the
 * view is injected. User changes to either control are raised as Seeking and PlayPauseToggle
 * events. While the view is in the video-control layout and playing, Update pulls the playback
 * position from the presenter into the slider without raising Seeking again. The public setters do
 * go through the controls' change listeners when a value changes.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using JetBrains.Annotations;
    using Sirenix.OdinInspector;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public sealed class WorkflowVideoControlView : MonoBehaviour, IWorkflowVideoControlView
    {
        public event Action<float> Seeking;
        public event Action<bool>  PlayPauseToggle;

        public void SetToggleValue(bool value)
        {
            _toggle.isOn = value;
        }

        public void SetSliderValue(float value)
        {
            _slider.value = value;
        }

        public void SetIsVideoControlLayout(bool value)
        {
            _isVideoControlLayout = value;
        }

        [Inject]
        public void Initialize(
            [NotNull] WorkflowVideoControlPresenterFactory factory)
        {
            _presenter = factory.Create(this);
        }

        private void Awake()
        {
            _slider.onValueChanged.AddListener(HandleSliderChanges);
            _toggle.onValueChanged.AddListener(HandleToggleChanges);
        }

        /// <summary>
        /// Runs only in the video-control layout while the toggle is in its playing state.
        /// Positions in [0, 1) are copied into the slider. Exactly 1 means the end was reached, so
        /// the slider is pinned at 1 and the toggle is switched off, which raises
        /// PlayPauseToggle(false). Any value is still stored for the next frame.
        /// </summary>
        private void Update()
        {
            if (!_isVideoControlLayout)
            {
                return;
            }
            if (!_toggle.isOn)
            {
                return;
            }

            float tempCurrentPosition = _presenter.GetCurrentSliderValue();
            if (tempCurrentPosition >= 0.0f && tempCurrentPosition < 1)
            {
                _slider.SetValueWithoutNotify(tempCurrentPosition);

                // If the reported position has not moved since the last frame, the play request is
                // sent again.
                if (tempCurrentPosition == _currentSeekPosition)
                {
                    HandleToggleChanges(true);
                }
            }
            else if (tempCurrentPosition == 1 && _slider.value != 1)
            {
                _slider.SetValueWithoutNotify(tempCurrentPosition);
                SetToggleValue(false);
            }

            _currentSeekPosition = tempCurrentPosition;
        }

        private void HandleSliderChanges(float value)
        {
            Seeking?.Invoke(value);
        }

        private void HandleToggleChanges(bool value)
        {
            // Resuming from the end first rewinds the slider to 0, which also raises Seeking(0)
            // through the slider listener, so playback restarts from the start.
            if (_slider.value == 1 && value)
            {
                SetSliderValue(0.0f);
            }

            PlayPauseToggle?.Invoke(value);
        }

        private WorkflowVideoControlPresenter _presenter;

#pragma warning disable 649
        [SerializeField]
        [Required]
        private Toggle _toggle;

        [SerializeField]
        [Required]
        private Slider _slider;
#pragma warning restore 649

        private bool _isVideoControlLayout;
        private float _currentSeekPosition;
    }
}
