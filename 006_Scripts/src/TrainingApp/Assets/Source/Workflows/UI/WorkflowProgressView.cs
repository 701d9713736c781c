/*
 * Unity view with Restart and Continue buttons whose clicks are forwarded as events. The injected
 * progress presenter is disposed when the component is destroyed.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    [ExcludeFromCoverage("Requires Unity run time; cannot be unit tested")]
    public sealed class WorkflowProgressView : ViewBase, IWorkflowProgressView
    {
        [Inject]
        private WorkflowProgressPresenter _presenter = null;

        [SerializeField, Required]
        private Button _restartButton = null;

        [SerializeField, Required]
        private Button _continueButton = null;

        /// <inheritdoc />
        public event Action RestartProgress;

        /// <inheritdoc />
        public event Action ContinueProgress;

        /// <inheritdoc />
        public void Dispose() => _presenter.Dispose();

        /// <inheritdoc />
        protected override void OnAwake()
        {
            // Listeners are attached once on awake, and each click raises the matching event.
            _restartButton.onClick.AddListener(HandleRestartPressed);
            _continueButton.onClick.AddListener(HandleContinuePressed);
        }

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            // Disposes the presenter before the base teardown runs.
            Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Because of the null-conditional invoke, a click with no event subscribers does nothing.
        /// </summary>
        private void HandleRestartPressed() => RestartProgress?.Invoke();

        private void HandleContinuePressed() => ContinueProgress?.Invoke();
    }
}
