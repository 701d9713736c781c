/*
 * A state-machine state that loads the selected site's scene additively through Zenject's scene
 * loader and forwards load progress to a progress reporter. When loading finishes it makes that
 * scene active and sets Completed. Enter resets Completed and LoadedScene, checks the selection,
 * starts reporting and awaits the load. Exit ends any progress stream still open, so leaving the
 * state early still closes the reporting. Update does nothing, so callers poll Completed to learn
 * when the scene is ready.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Domain.SitePlanner;
using JetBrains.Annotations;
using UnityEngine.SceneManagement;
using UniRx;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// State for loading a site scene and the associated assets.
    /// </summary>
    internal sealed class SiteLoadState : IState
    {
        [NotNull]
        private readonly ZenjectSceneLoader _loader;
        [NotNull]
        private readonly IProgressReporterService _progressReporting;
        [NotNull]
        private readonly ICurrentEntityProvider<InstallableSite> _siteProvider;

        /// <summary>
        /// Progress stream opened in Enter. Both CompletedLoading and Exit complete it and set it
        /// to null, so whichever runs second finds null and does not complete it again.
        /// </summary>
        [CanBeNull]
        private IObserver<float> _progress;
        [NotNull]
        private readonly ICurrentAppSectionProvider _currentAppSectionProvider;

        /// <summary>
        /// Instantiate state.
        /// </summary>
        /// <param name="loader">ZenjectSceneLoader instance.</param>
        /// <param name="progress">IProgressReporterService instance.</param>
        /// <param name="siteProvider">ICurrentEntityProvider{InstallableSite} instance.</param>
        internal SiteLoadState([NotNull] ZenjectSceneLoader loader, [NotNull] IProgressReporterService progress, 
            [NotNull] ICurrentEntityProvider<InstallableSite> siteProvider, [NotNull] ICurrentAppSectionProvider currentAppSectionProvider)
        {
            // Every dependency is required; a null argument throws at construction rather than
            // when the state is entered.
            this._loader = loader ?? throw new ArgumentNullException(nameof(loader));
            this._progressReporting = progress ?? throw new ArgumentNullException(nameof(progress));
            this._siteProvider = siteProvider ?? throw new ArgumentNullException(nameof(siteProvider));
            this._currentAppSectionProvider = currentAppSectionProvider ?? throw new ArgumentNullException(nameof(currentAppSectionProvider));
        }

        /// <summary>
        /// Has state completed loading the entity.
        /// </summary>
        public bool Completed { get; private set; }

        /// <summary>
        /// loaded scene.
        /// </summary>
        internal Scene LoadedScene { get; private set; }

        /// <summary>
        /// Enter state.
        /// </summary>
        public async void Enter()
        {
            // Reset first so a caller polling Completed or LoadedScene does not see the previous
            // load's result while this load runs.
            this.Completed = false;
            this.LoadedScene = default;

            // Entering with no current site fails before any progress reporting starts.
            if (this._siteProvider.Current == null)
                throw new ArgumentNullException(nameof(this._siteProvider.Current));
            // This string is both the path handed to the loader and the name used to find the
            // loaded scene afterwards.
            string sitePath = this._siteProvider.Current.Entity.Scene;

            if (string.IsNullOrEmpty(sitePath))
                throw new InvalidOperationException("No site selected.");
            // Reporting starts only after both checks pass, so a failed check leaves no progress
            // stream open.
            this._progress = this._progressReporting.StartReporting();
            // Additive mode keeps the current scene loaded beside the site. Awaiting the
            // observable suspends Enter until the load ends, and the ProgressObserver carries load
            // progress into _progress.
            await this._loader.LoadSceneAsync(sitePath, LoadSceneMode.Additive, null, LoadSceneRelationship.Child)
                .AsAsyncOperationObservable(new ProgressObserver<float>(this._progress));

            // The loaded scene is looked up by the same string that was passed to the loader.
            CompletedLoading(SceneManager.GetSceneByName(sitePath));
        }

        /// <summary>
        /// Exit state.
        /// </summary>
        public void Exit()
        {
            // Ends reporting if the state is left before loading has finished.
            this._progress?.OnCompleted();
            this._progress = null;
        }

        /// <summary>
        /// Update state.
        /// </summary>
        /// <param name="deltaTime">Time elapsed in seconds since last call.</param>
        public void Update(float deltaTime) {}

        /// <summary>
        /// Stores the scene, makes it active, ends progress reporting and only then sets Completed.
        /// </summary>
        private void CompletedLoading(Scene scene)
        {
            this.LoadedScene = scene;
            // Making the site scene active means objects created later without an explicit scene
            // are placed in it.
            SceneManager.SetActiveScene(this.LoadedScene);
            this._progress?.OnCompleted();
            this._progress = null;
            this.Completed = true;
        }
    }
}
