/*
 * View for selecting technician training. It raises download, cancel, launch and simulation-launch
 * requests, plus a closed notification. Callers drive it through visibility toggles for download,
 * update and launch, a progress value, version text and an optional description.
 */
using System;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.TechnicianTraining
{
    public interface ITechnicianTrainingSelectionView : IView
    {
        #region Public Events

        /// <summary>
        /// Despite the region title, this region mixes methods and events.
        /// </summary>
        void ShowSelection();
        event Action DownloadRequested;
        event Action LaunchRequested;
        event Action DownloadCanceled;
        /// <summary>
        /// HideProgress is the separate call that removes the indicator set through SetProgress.
        /// </summary>
        void HideProgress();
        void SetDownloadVisible(bool visible);
        void SetUpdateVisible(bool visible);
        void SetLaunchVisible(bool visible);
        void SetProgress(float progress);
        /// <summary>
        /// The version text must not be null, while the description below may be null.
        /// </summary>
        void SetVersionText([NotNull] string versionText);
        void SetDownloadDescription([CanBeNull] string description);
        event Action LaunchSimulationRequested;
        event Action TechnicianTrainingSimulatorExecutbaleClosed;
        void TechnicianTrainingSimulatorExecutableClosed();
        /// <summary>
        /// Sets whether the simulator button accepts interaction, independently of any visibility
        /// setter.
        /// </summary>
        void SetSimulatorButtonInteractivityStatus(bool status);
        #endregion
    }
}
