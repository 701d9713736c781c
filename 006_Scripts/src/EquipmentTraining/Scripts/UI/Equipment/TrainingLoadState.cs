using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.SceneManagement;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// A one-shot state that loads a training scene when entered and transitions once it's loaded.
    /// </summary>
    internal sealed class TrainingLoadState : IState, IDisposable
    {
        /// <summary>
        /// Initializes a new training load state.
        /// </summary>
        /// <param name="loader">The training scene loader to use.</param>
        /// <param name="progress">The progress reporting service to use.</param>
        /// <param name="trainingProvider">The current training provider to use.</param>
        internal TrainingLoadState
        (
            [NotNull] IAddressableSceneLoader               loader, 
            [NotNull] IProgressReporterService              progress,
            [NotNull] ICurrentEntityProvider<Training>      trainingProvider
        )
        {
            _loader           = loader           ?? throw new ArgumentNullException(nameof(loader));
            _progressReporting = progress ?? throw new ArgumentNullException(nameof(progress));
            _trainingProvider = trainingProvider ?? throw new ArgumentNullException(nameof(trainingProvider));
        }

        /// <summary>
        /// True if the training completed loading, false otherwise.
        /// </summary>
        public bool Completed { get; private set; }

        /// <summary>
        /// The loaded training scene, default if none.
        /// </summary>
        internal Scene LoadedScene { get; private set; }

        /// <summary>
        /// Disposes of the state.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        /// <inheritdoc cref="IState.Enter" />
        public void Enter()
        {
            // The state is reset before loading, so Completed stays false until CompletedLoading
            // runs, also on re-entry.
            Completed = false;
            LoadedScene = default;

            var training = _trainingProvider.Current;
            // This throws before progress reporting starts, so no report is left open.
            if (training == null) throw new InvalidOperationException("No training selected.");
            
            _progress     = _progressReporting.StartReporting();
            // An earlier load still pending is dropped, so its result cannot overwrite this one.
            _subscription?.Dispose();
            // Only OnNext is handled. The loaded scene arrives through CompletedLoading.
            _subscription = _loader.LoadScene(training.Scene, new ProgressObserver<float>(_progress)).Subscribe(CompletedLoading);
        }

        /// <inheritdoc cref="IState.Exit" />
        public void Exit()
        {
            // Exiting before the load finishes cancels it and closes the progress report. After
            // completion both fields are already null.
            _subscription?.Dispose();
            _subscription = null;
            
            _progress?.OnCompleted();
            _progress = null;
        }

        /// <inheritdoc cref="IState.Update" />
        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Called when the training scene loading completes.
        /// </summary>
        private void CompletedLoading(Scene scene)
        {
            LoadedScene = scene;
            // The loaded scene is made active so objects created afterwards go into the training
            // scene.
            SceneManager.SetActiveScene(LoadedScene);

            _progress?.OnCompleted();
            _progress = null;
            // The load has finished, so the reference is just cleared without disposing it.
            _subscription = null;

            Completed = true;
        }

        [NotNull] private readonly IAddressableSceneLoader                _loader;
        [NotNull] private readonly IProgressReporterService               _progressReporting;
        [NotNull] private readonly ICurrentEntityProvider<Training> _trainingProvider;

        [CanBeNull] private IObserver<float> _progress;
        [CanBeNull] private IDisposable      _subscription;
    }
}
