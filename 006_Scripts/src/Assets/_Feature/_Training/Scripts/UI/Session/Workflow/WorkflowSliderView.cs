/*
 * Slider view for the workflow. Injection creates its presenter and passes this view in. Awake
 * forwards the slider's value changes as Seeking events. SetSliderValue lets the presenter move
 * the slider. The _slider reference is required.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowSliderView : MonoBehaviour, IWorkflowSliderView
    {
        private WorkflowSliderPresenter _presenter;

        [SerializeField]
        [Required]
        private Slider _slider;

        public event Action<float> Seeking;

        public void SetSliderValue(float value)
        {
            _slider.value = value;
        }

        [Inject]
        public void Initialize([NotNull] WorkflowSliderPresenterFactory factory)
        {
            _presenter = factory.Create(this);
        }

        private void Awake()
        {
            // The listener also receives value changes made in code, so SetSliderValue raises
            // Seeking whenever the value actually changes.
            _slider.onValueChanged.AddListener(HandleSliderChanges);
        }

        private void HandleSliderChanges(float value)
        {
            Seeking?.Invoke(value);
        }
    }
}
