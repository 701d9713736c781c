/*
 * Drives the loading screen from a progress service. Each progress stream, whether already running
 * at construction or announced later through ProgressStarted, shows the view, forwards its values
 * on the main thread and fades the view out when the stream completes.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// An initializable for the loading screen view.
    /// </summary>
    internal sealed class LoadingScreenPresenter : IDisposable
    {
        [NotNull]
        private readonly ILoadingScreenView _view;

        [CanBeNull]
        private IDisposable _subscription;
        /// <summary>
        /// Guards Show and Hide so the view's Show and FadeOut run only once per transition.
        /// </summary>
        private bool _visible;

        internal LoadingScreenPresenter([NotNull] ILoadingScreenView view, [NotNull] IProgressReportingService service)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            service = service ?? throw new ArgumentNullException(nameof(service));

            // Picks up progress that began before this presenter existed.
            if (service.CurrentProgress is IObservable<float> ongoing)
            {
                HandleProgress(ongoing);
            }

            service.ProgressStarted += HandleProgress;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        private void HandleProgress([NotNull] IObservable<float> progress)
        {
            // A new stream replaces the previous subscription; the view stays visible, because
            // Show does nothing while the view is already shown.
            _subscription?.Dispose();

            Show();

            _subscription = progress.ObserveOnMainThread().Subscribe(_view.ShowProgress, Hide);
        }

        private void Hide()
        {
            if (!_visible)
            {
                return;
            }

            _view.FadeOut();
            _visible = false;
        }

      
        private void Show()
        {
            if (_visible)
            {
                return;
            }

            _view.Show();
            _visible = true;
        }
    }
}
