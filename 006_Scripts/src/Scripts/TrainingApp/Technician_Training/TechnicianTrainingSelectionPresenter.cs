using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Data;
using Zallabex.Common.Localization;
using UniRx;
using System.IO;
using UnityEngine;
using SimpleDiskUtils;

namespace Zallabex.TrainingApp.UI.TechnicianTraining
{
    /// <summary>
    /// Handles the downloading process of the technician training simulator.
    /// </summary>
    public sealed class TechnicianTrainingSelectionPresenter : IDisposable
    {
        /// <summary>
        /// The view for the selection of technician training simulator executable.
        /// </summary>
        [NotNull]private readonly ITechnicianTrainingSelectionView _view;

        /// <summary>
        /// The view for the popup used during the download operation.
        /// </summary>
        private IDownloadConfirmationView _downloadView;

        /// <summary>
        /// The service used to download the technician training simulator executable.
        /// </summary>
        private ITechnicianTrainingDownloadService _technicianTrainingDownloadService;

        /// <summary>
        /// The subscription to the observable that downloads the technician training simulator executable.
        /// </summary>
        [CanBeNull]private IDisposable _downloadSubscription;

        /// <summary>
        /// The file path of technician training simulator executable.
        /// </summary>
        [NotNull] private readonly string _technicianTrainingExePath;

        /// <summary>
        /// The subscription to the observable that downloads the version file of the technician training simulator.
        /// </summary>
        [CanBeNull] private IDisposable _downloadVersionSubscription;

        /// <summary>
        /// The technician training update service.
        /// </summary>
        [NotNull] private readonly ITechnicianTrainingUpdateService _updateService;

        /// <summary>
        /// The subscription to the observable that checks for update of the technician training executable.
        /// </summary>
        [CanBeNull] private IDisposable _updateSubscription;

        /// <summary>
        /// The translations.
        /// </summary>
        private readonly Translations _translations;

        /// <summary>
        /// The service used to launch other process.
        /// </summary>
        [NotNull] private IProcessService _processService;

        /// <summary>
        /// The subscription to the observable that launch the technician training simulator.
        /// </summary>
        [CanBeNull] private IDisposable _launchSubscription;

        /// <summary>
        /// Represents the action to be performed when launch simulation is requested.
        /// </summary>
        public event Action LaunchSimulationRequested;

        /// <summary>
        /// Represents the file name for the current version file of the Technician Training Simulator.
        /// </summary>
        private readonly string _currentVersionFileName = "CurrentVersionInfo.json";

        /// <summary>
        /// Represents the file name for the latest version file of the Technician Training Simulator.
        /// </summary>
        private readonly string _latestVersionFileName = "LatestVersionInfo.json";

        /// <summary>
        /// Instantiates a new instance of <see cref="TechnicianTrainingSelectionPresenter"/> class.
        /// </summary>
        public TechnicianTrainingSelectionPresenter([NotNull] string technicianTrainingExePath,
                                                    [NotNull] ITechnicianTrainingSelectionView view, IDownloadConfirmationView downloadView,
                                                    [NotNull] ITechnicianTrainingDownloadService technicianTrainingDownloadService, 
                                                    [NotNull] ITechnicianTrainingUpdateService updateService,
                                                    [NotNull] Translations translations,
                                                    [NotNull] IProcessService processService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _technicianTrainingExePath = technicianTrainingExePath ?? throw new ArgumentNullException(nameof(technicianTrainingExePath));
            _downloadView = downloadView ?? throw new ArgumentNullException(nameof(downloadView));
            _technicianTrainingDownloadService = technicianTrainingDownloadService ?? throw new ArgumentNullException(nameof(technicianTrainingDownloadService));
            _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _processService = processService ?? throw new ArgumentNullException(nameof(processService));
            _view.LaunchSimulationRequested += HandleSimulationLaunch;
            // The path is resolved against the parent folder of Application.dataPath. For example,
            // "C:/App/Game_Data" gives the base "C:/App". This replaces the value checked above.
            // If the given path is already rooted, Path.Combine returns it unchanged.
            _technicianTrainingExePath = Path.Combine(Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/')), _technicianTrainingExePath);
            _downloadView.Cancel += HandleCancel;
            _downloadView.Confirm += HandleConfirm;

            // Start with the progress bar hidden. Exactly one of the Download or Launch buttons is
            // shown, depending on whether the executable exists.
            _view.HideProgress();
            HandleLaunchAndDownloadButtonsVisibility();

            _view.DownloadRequested += HandleDownloadRequested;
            _view.DownloadCanceled += () =>
            {
                CancelDownloading();
            };
            //If technician trainign exectuable is not found at the path we need to delete the current version file if exists.
            if (!IsTechnicianTrainingExecutableInstalled())
            {
                // A leftover current-version file would make CheckForUpdate treat the simulator as
                // installed. Deleting it keeps the update button hidden until an install
                // completes.
                _technicianTrainingDownloadService.DeleteVersionFile(_currentVersionFileName);
            }

            //By default got to the latest version file when user launch the UI.
            _technicianTrainingDownloadService.VersionFileName = _latestVersionFileName;
            // VersionFileName is set before this call so that the version download targets the
            // latest-version file. CheckForUpdate runs once that download completes.
            DownloadVersionFile();
        }

        /// <summary>
        /// Handles the simulation launch event.
        /// </summary>
        private void HandleSimulationLaunch()
        {
            HandleTechnicianTrainingLaunch();
        }

        /// <summary>
        /// Launches the technician training simulator.
        /// </summary>
        private void HandleTechnicianTrainingLaunch()
        {
            //Check whether MD820 training executable is present or not
            if (File.Exists(_technicianTrainingExePath))
            {
                // The button is disabled before the process starts so a second press cannot launch
                // another instance. It is re-enabled only when the process observable emits.
                DisableTechnicianTrainingSimulatorButtonInteractivity();

                //Launch the file, disable the main simulation button in selection screen, 
                //Check when process end is executed, once its back enable the button.
                //Disable the main simulation button while launching till the completion of any operation.
                var arguments = "isEgEnable=true";
                // Results are moved to the main thread because the handlers touch Unity UI
                // objects.
                _launchSubscription = _processService.StartProcess(_technicianTrainingExePath, arguments)
                                                      .ObserveOnMainThread()
                                                      .Subscribe(status =>
                                                      {
                                                          // Each emitted status re-enables the button and
                                                          // raises the view's closed event.
                                                          // TechnicianTrainingSelectionState uses that event
                                                          // to complete.
                                                          EnableTechnicianTrainingSimulatorButtonInteractivity();
                                                      }, error => HideProgress(error));
            }
        }

        /// <summary>
        /// Enables the technician training simulator button interactivity.
        /// </summary>
        public void EnableTechnicianTrainingSimulatorButtonInteractivity()
        {
            _view.SetSimulatorButtonInteractivityStatus(true);
            _view.TechnicianTrainingSimulatorExecutableClosed();
        }

        /// <summary>
        /// Disables the technician training simulator button interactivity.
        /// </summary>
        public void DisableTechnicianTrainingSimulatorButtonInteractivity() =>
            _view.SetSimulatorButtonInteractivityStatus(false);

        /// <summary>
        /// Cancels the download operation.
        /// </summary>
        private void CancelDownloading()
        {
            // This restores the buttons hidden by HideDuringDownload and re-evaluates the update
            // button. Disposing the subscription then stops whichever download or install is
            // running.
            HideProgress();
            UpdateView();
            CheckForUpdate();
            _downloadSubscription.Dispose();
        }

        /// <summary>
        /// Handles the event raised when a confirm event has been triggered.
        /// </summary>
        private void HandleConfirm()
        {
            // Any earlier download is disposed first, so only one download reports progress to the
            // view.
            _downloadSubscription?.Dispose();

            // Progress updates the bar. An error resets the UI. Completion starts the installation
            // through OnComplete().
            _downloadSubscription = _technicianTrainingDownloadService.Download()
                                                                      .ObserveOnMainThread()
                                                                      .Subscribe(ShowProgress, HideProgress, OnComplete);
        }

        /// <summary>
        /// Handles the event raised when a cancel event has been triggered.
        /// </summary>
        private void HandleCancel()
        {
            // When the popup is declined, the buttons hidden by HideDuringDownload are restored
            // and the update button is checked again.
            UpdateView();
            CheckForUpdate();
        }
        /// <summary>
        /// Updates the visibility of launch and download button based on the installation status of technician training simulator.
        /// </summary>
        private void HandleLaunchAndDownloadButtonsVisibility()
        {
            bool isTechnicianTrainingExecutableInstalled = IsTechnicianTrainingExecutableInstalled();
            // Download and Launch are always set to opposite visibility.
            _view.SetDownloadVisible(!isTechnicianTrainingExecutableInstalled);
            _view.SetLaunchVisible(isTechnicianTrainingExecutableInstalled);
        }

        /// <summary>
        /// Hides the launch, progress and download button during the download operation.
        /// </summary>
        private void HideDuringDownload()
        {
            // All three buttons stay hidden while the popup or a download is active, so no second
            // request can start.
            _view.SetLaunchVisible(false);
            _view.SetDownloadVisible(false);
            _view.SetUpdateVisible(false);
        }

        /// <summary>
        /// Checks whether the technician training exectuable exists or not.
        /// </summary>
        /// <returns>true if the executable file is found at its path, false otherwise.</returns>
        private bool IsTechnicianTrainingExecutableInstalled()
        {
            if (File.Exists(_technicianTrainingExePath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the download request from the UI.
        /// </summary>
        private void HandleDownloadRequested()
        {
            HideDuringDownload();
            HandleDownloadPopUp();
        }

        /// <summary>
        /// Handles the download popup.
        /// </summary>
        private void HandleDownloadPopUp()
        {
            _downloadView.SetAvailableMemory(DiskUtils.CheckAvailableSpace("C:/"));
            _downloadView.SetRequiredMemory(620);
            _downloadView.Show();
        }

        /// Disposes the presenter and its associated resources.
        public void Dispose() {
            _downloadSubscription?.Dispose();
            _updateSubscription?.Dispose();
            _downloadView.Cancel -= HandleCancel;
            _downloadView.Confirm -= HandleConfirm;
        }

        /// <summary>
        /// Hides the download progress elements.
        /// </summary>
        private void HideProgress()
        {
            _view.HideProgress();
            UpdateView();
        }

        /// <summary>
        /// Handles the event raised when the download operation has been completed.
        /// </summary>
        private void OnComplete()
        {
            // Installation starts only after the download completes. Its subscription replaces the
            // finished download's subscription in the same field.
            HandleTechnicianTrainingInstallation();
           _view.SetDownloadDescription(_translations.GetText(new TranslationKey("techniciantraining/installing")));
        }

        /// <summary>
        /// Handles the even raised when the download operation has been completed.
        /// </summary>
        private void OnComplete(bool status)
        {
            // This is the onNext handler for Install. Every status it emits refreshes the buttons
            // and hides the progress bar.
            UpdateView();
            HideProgress();
        }

        /// <summary>
        /// Helper metod to do operation after completion of installation.
        /// </summary>
        private void OnCompleteInstall()
        {
            //after successfully installation change the version file name to current version info instead of latest version info.
            _technicianTrainingDownloadService.VersionFileName = _currentVersionFileName;
            // After installation, the version file name switches to the current-version file, and
            // that file is fetched. CheckForUpdate then runs when the fetch completes.
            DownloadVersionFile();

            //After successfull installation we need to delete the installer as its no longer in use.
            _technicianTrainingDownloadService.DeleteInstaller();
            // The installer is deleted before the buttons are refreshed. Launch becomes visible
            // because the executable now exists.
            UpdateView();
            HideProgress();
        }

        /// <summary>
        /// Handle the technician training Simulator installation 
        /// </summary>
        private void HandleTechnicianTrainingInstallation()
        {
            // The subscription is stored in _downloadSubscription so that CancelDownloading also
            // stops an installation in progress.
            _downloadSubscription = _technicianTrainingDownloadService.Install()
                                                                        .ObserveOnMainThread()
                                                                        .Subscribe(OnComplete, HideProgress, OnCompleteInstall);
        }

        /// <summary>
        /// Updates the visibility of download elements.
        /// </summary>
        private void UpdateView()
        {
            HandleLaunchAndDownloadButtonsVisibility();
        }

        /// <summary>
        /// Handles when there is some some error while downloading.
        /// </summary>
        private void HideProgress(Exception ex)
        {
            // The exception is discarded; the UI is only reset to its idle layout.
            HideProgress();
        }

        /// <summary>
        /// Show the download progreess in the download view.
        /// </summary>
        private void ShowProgress(CurrentDownloadProgress progress)
        {
            _view.SetProgress(progress.Progress);
            _view.SetDownloadDescription(progress.Description);
        }

        /// <summary>
        /// Downloads the technician training version file.
        /// </summary>
        private void DownloadVersionFile()
        {
            // The previous version download is disposed so that only the newest one triggers
            // CheckForUpdate on completion.
            _downloadVersionSubscription?.Dispose();

            _downloadVersionSubscription = _technicianTrainingDownloadService.DownloadVersion()
                                                                              .ObserveOnMainThread()
                                                                              .DoOnCompleted(CheckForUpdate)
                                                                              .Subscribe();
        }

        /// <summary>
        /// Checks for the available updates of the downloaded simulator.
        /// </summary>
        private void CheckForUpdate()
        {
            // This local is captured by both callbacks below. The latest-version callback reads
            // whatever value has been assigned by the time it runs.
            VersionInfo installedVersion = null;

            //Get the current installed version.
            if (_updateService.CheckIfVersionFileExist(_currentVersionFileName))
            {
                // This result is not moved to the main thread. If it has not arrived when the
                // latest-version callback runs, installedVersion is still null.
                _updateSubscription = _updateService.GetVersion(_currentVersionFileName)
                                                    .Subscribe(currentVersion =>
                                                    {
                                                        installedVersion = currentVersion;
                                                    });
            }

            // Get the latest version.
            if (_updateService.CheckIfVersionFileExist(_latestVersionFileName))
            { 
                // This assignment replaces the subscription stored above, so only the
                // latest-version subscription is kept in the field.
                _updateSubscription = _updateService.GetVersion(_latestVersionFileName)
                                                            .ObserveOnMainThread()
                                                            .Subscribe(updateVersion => {
                                                                // Update UI with the latest version.
                                                                _view.SetVersionText(_updateService.BuildVersionString(updateVersion, installedVersion));

                                                                // Show the update button only if the current and latest version are not equal.
                                                                if (installedVersion != null)
                                                                {
                                                                    // When there is no installed version, the update
                                                                    // button's visibility is left as it was.
                                                                    _view.SetUpdateVisible(
                                                                         _updateService.IsNewVersionAvailable(installedVersion, updateVersion));
                                                                }
                                                            });
            }
        }
    }
}
