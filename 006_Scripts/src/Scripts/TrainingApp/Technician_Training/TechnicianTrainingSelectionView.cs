using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zallabex.ALRAREL.Components;

namespace Zallabex.TrainingApp.UI.TechnicianTraining
{
    /// <summary>
    /// This view turns button presses into events for the presenter. The presenter is injected by
    /// Zenject and disposed when this component is destroyed.
    /// </summary>
    public sealed class TechnicianTrainingSelectionView : ViewBase, IDisposable, ITechnicianTrainingSelectionView, IView
    {
        #region Fields

        /// <summary>
        /// A presenter instance that is interacting with this component.
        /// </summary>
        [Inject]
        private TechnicianTrainingSelectionPresenter _presenter;

        /// <summary>
        /// The button to launch the technician training executable simulator.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required]
        private Button _launchButton;

        /// <summary>
        /// The button to download the technician training executable simulator.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required]
        private Button _downloadButton;

        /// <summary>
        /// The button to used install the latest version of technician training executable simulator.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required]
        private Button _updateButton;

        /// <summary>
        /// The loading screen.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required] 
        private GameObject _loadingScreen;

        /// <summary>
        /// The selection menu.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required] 
        private GameObject _selectionMenu;

        /// <summary>
        /// The progress bar used to indicate loading progress.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The progress bar used to indicate loading progress.")] 
        private Zallabex.ALRAREL.Components.ProgressBar _loadingProgress;

        /// <summary>
        /// Label used to display technician training version.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("Label used to display technician training version.")]
        private Text _version;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when downloading is requested.
        /// </summary>
        public event Action DownloadRequested;

        /// <summary>
        /// Occurs when download is canceled.
        /// </summary>
        public event Action DownloadCanceled
        {
            // Handlers are stored on the progress bar's CancelTriggered event rather than in this
            // view, so the progress bar must be assigned before anyone subscribes.
            add => _loadingProgress.CancelTriggered += value;
            remove => _loadingProgress.CancelTriggered -= value;
        }

        /// <summary>
        /// Occurs when the launch button has been pressed.
        /// </summary>
        public event Action LaunchRequested;

        /// <summary>
        /// Represents the action that is invoked when a request is made to launch a technician training simulation.
        /// </summary>
        public event Action LaunchSimulationRequested;

        /// <summary>
        /// Represents the action that is triggered when when the Technician Training Simulator executable is closed.
        /// </summary>
        public event Action TechnicianTrainingSimulatorExecutbaleClosed;

        #endregion Events

        /// <summary>
        /// Used in <see cref="TechnicianTrainingSelectionPresenter"/> to
        /// disable button interactivity while Technician Training Simulator is running.
        /// </summary>
        /// <param name="status"> Status of the button.</param>
        public void SetSimulatorButtonInteractivityStatus(bool status) => _launchButton.interactable = status;

        #region Lifecycle methods

        /// <summary>
        /// Disposes the presenter.
        /// </summary>
        public void Dispose()
        {
            // Only the presenter is disposed here. The presenter then detaches its popup handlers
            // and stops its download and update subscriptions.
            _presenter.Dispose();
        }

        /// <summary>
        /// Handles the destroying of the MonoBehavior instance.
        /// </summary>
        protected override void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// Handles the awakening of the MonoBehavior instance.
        /// </summary>
        protected override void OnAwake()
        {
            // The update button reuses HandleDownload, so an update goes through the same popup,
            // download and install flow as a first download.
            _launchButton.onClick.AddListener(HandleLaunch);
            _downloadButton.onClick.AddListener(HandleDownload);
            _updateButton.onClick.AddListener(HandleDownload);

            // The initial layout shows the loading screen with empty progress. The menu appears
            // only when ShowSelection is called, which happens when the selection state is
            // entered.
            _loadingProgress.SetProgress(0.0F);
            _loadingScreen.SetActive(true);
            _selectionMenu.SetActive(false);
        }

        #endregion

        /// <summary>
        /// Invokes the event to handle operation required on closing of teachnician training executable.
        /// </summary>
        public void TechnicianTrainingSimulatorExecutableClosed()
        {
            // The presenter calls this after the simulator process emits.
            // TechnicianTrainingSelectionState listens for it to complete.
            TechnicianTrainingSimulatorExecutbaleClosed?.Invoke();
        }

        /// <summary>
        /// Handles a Launch button press.
        /// </summary>
        private void HandleLaunch()
        {
            LaunchSimulationRequested?.Invoke();
        }

        /// <summary>
        /// Handles a Download button press.
        /// </summary>
        private void HandleDownload()
        {
            DownloadRequested?.Invoke();
        }

        #region ITechnicianTrainingSelectionView implementations

        /// <summary>
        /// Hides the loading screen and shows the selection menu.
        /// </summary>
        public void ShowSelection()
        {
            _loadingScreen.SetActive(false);
            _selectionMenu.SetActive(true);
        }

        /// <summary>
        /// Sets visibility status of the launch button.
        /// </summary>
        public void SetLaunchVisible(bool visible)
        {
            // A destroyed Unity object compares equal to null, so calls made after teardown are
            // ignored instead of throwing.
            if(_launchButton == null) return;
            _launchButton.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Sets visibility status of the download button.
        /// </summary>
        public void SetDownloadVisible(bool visible)
        {
            if(_downloadButton == null) return;
            _downloadButton.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Set visibility status of the update button.
        /// </summary>
        public void SetUpdateVisible(bool visible)
        {
            if(_updateButton == null) return;
            _updateButton.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Sets the progress of the loading progress bar.
        /// </summary>
        public void SetProgress(float progress)
        {
            if(_loadingProgress == null) return;

            // Each progress update reactivates the bar and its cancel button, because HideProgress
            // deactivates the whole bar.
            _loadingProgress.gameObject.SetActive(true);
            _loadingProgress.SetProgress(progress);
            _loadingProgress.SetCancelVisible(true);
        }

        /// <summary>
        /// Sets the download description.
        /// </summary>
        /// <param name="description">The new value.</param>
        public void SetDownloadDescription(string description)
        {
            _loadingProgress.SetDescription(description);
        }

        /// <summary>
        /// Hides the download progress.
        /// </summary>
        public void HideProgress()
        {
            _loadingProgress.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the version text.
        /// </summary>
        public void SetVersionText(string versionText)
        {
            // A null version string throws instead of clearing the label.
            _version.text = versionText ?? throw new ArgumentNullException(nameof(versionText));
        }

        #endregion ITechnicianTrainingSelectionView implementations
    }
}
