/*
 * Unity side of the phase progress display: the injected presenter pushes text to the TextMeshPro
 * label and a 0-to-1 value to the progress bar through IPhaseProgressView.
 */
using System;
using Zallabex.ALRAREL.Components;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Displays the step progress for the current portion of the workflow.
    /// </summary>
    public sealed class PhaseProgressView : MonoBehaviour, IDisposable, IPhaseProgressView
    {
        [Inject]
        private PhaseProgressPresenter _presenter;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField, Tooltip("The label to display the step number and the number of total steps in the workflow phase.")]
        private TextMeshProUGUI _label;
        
        [ChildGameObjectsOnly]
        [Required]
        [SerializeField, Tooltip("The progress bar used to graphically visualize current phase progress.")]
        private ProgressBar _progressBar;

        public void SetProgressText(string text)
        {
            _label.text = text;
        }

        /// <summary>
        /// Disposing the view disposes its presenter, which releases the presenter's progress
        /// subscription.
        /// </summary>
        public void Dispose()
        {
            _presenter.Dispose();
        }

        public void SetProgressValue(float value)
        {
            _progressBar.SetProgress(value);
        }

        /// <summary>
        /// Initialization is tied to Awake and disposal to OnDestroy, so the presenter is active
        /// for the lifetime of this component.
        /// </summary>
        private void Awake()
        {
            _presenter.Initialize();
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
