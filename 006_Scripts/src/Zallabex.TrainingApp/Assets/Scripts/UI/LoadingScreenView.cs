/*
 * Loading screen view that passes progress values to its indicator and ties the injected
 * presenter's lifetime to its own, disposing the presenter when the view is destroyed.
 */
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A full-screen loading indicator.
    /// </summary>
    internal sealed class LoadingScreenView : ViewBase, ILoadingScreenView
    {
        [Inject]
        private LoadingScreenPresenter _presenter;

        /// <summary>
        /// The progress indicator used to report.
        /// </summary>
        [SerializeField, Required]
        private ProgressIndicator _indicator;

        /// <inheritdoc />
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <inheritdoc />
        public void ShowProgress(float progress)
        {
            _indicator.Report(progress);
        }

        /// <inheritdoc />
        protected override void OnAwake()
        {
        }

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            // Ends the presenter's progress subscription before the base teardown runs.
            Dispose();
            base.OnDestroy();
        }
    }
}
