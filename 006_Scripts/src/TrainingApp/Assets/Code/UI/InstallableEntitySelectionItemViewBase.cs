using System;
using Zallabex.ALRAREL;
using Zallabex.ALRAREL.Components;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>The base class for installable content selection views.</summary>
    ///<typeparam name="T">Specifies the type of item.</typeparam>
    [RequireComponent(typeof(RectTransform))]
    public abstract class
        InstallableEntitySelectionItemViewBase<T> : ContentBox, IDisposable, IInstallableEntitySelectionItemView
        where T : class, IInstallableEntity
    {
        /// <summary>The presenter.</summary>
        [CanBeNull]
        private InstallableEntitySelectionItemPresenter<T> _presenter;

        /// <summary>
        ///     The start button
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The button that triggers loading of the content.")]
        private Button _startButton;

        /// <summary>
        ///     The remove button
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The button that triggers loading of the content.")]
        private Button _removeButton;

        /// <summary>
        ///     The download button
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The button that triggers download of the content from CMS.")]
        private Button _downloadButton;

        /// <summary>
        ///     The update button
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The button that triggers download of updated content from CMS.")]
        private Button _updateButton;

        /// <summary>
        ///     The loading icon
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The icon to be displayed while the content is being loaded.")]
        private GameObject _loadingIcon;

        /// <summary>
        ///     The loading progress
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("The progress bar used to indicate loading progress.")]
        private ProgressBar _loadingProgress;

        /// <summary>
        ///     The AR badge indicating the content can be accessed in AR as well as VR
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("Badge to be displayed for AR capable content.")]
        private GameObject _arBadge;

        /// <summary>
        /// Badge to indicate content completion status
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("Badge to be displayed for AR capable content.")]
        private GameObject _completeBadge;

        /// <summary>
        ///     The version label
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("Label used to display entity version.")]
        private Text _version;

        /// <summary>
        /// The license info label
        /// </summary>
        [Required]
        [SerializeField]
        [ChildGameObjectsOnly]
        [Tooltip("Label used to display License Information.")]
        private GameObject _licenseInfo;

        /// <summary>
        ///     Gets the sorting key.
        /// </summary>
        /// <value>
        ///     The sorting key.
        /// </value>
        public string SortingKey { get; private set; } = string.Empty;

        /// <summary>
        ///     Notifies when the user has requested to cancel downloading the content.
        /// </summary>
        public event Action DownloadCanceled
        {
            // Handlers are stored on the progress bar itself, so _loadingProgress must be assigned
            // before anything subscribes. The presenter subscribes during Initialize.
            add => _loadingProgress.CancelTriggered += value;
            remove => _loadingProgress.CancelTriggered -= value;
        }

        /// <summary>
        ///     Notifies when the user has requested to download the content.
        /// </summary>
        public event Action DownloadRequested;

        /// <summary>
        ///     Notifies when the user has requested to launch the content represented by this view.
        /// </summary>
        public event Action LaunchRequested;

        /// <summary>
        ///     Notifies when the user has requested removing the content represented by this view.
        /// </summary>
        public event Action RemoveRequested;
        
        /// <summary>
        ///     Disposes of this instance.
        /// </summary>
        public void Dispose()
        {
            // Called from OnDestroy, so the presenter is released together with this view.
            _presenter?.Dispose();
        }

        /// <summary>
        ///     Hide the download progress.
        /// </summary>
        public void HideProgress()
        {
            _loadingProgress.gameObject.SetActive(false);
        }

        /// <summary>
        ///     Hide the loading spinner indicating the progress for the various portions of the Initializing application.
        /// </summary>
        public void HideSpinner()
        {
            _loadingIcon.SetActive(false);
        }

        /// <summary>
        ///     Sets the AR supported
        /// </summary>
        /// <param name="supported">If <c>true</c>, the AR badge is shown; if <c>false</c> it is hidden.</param>
        public void SetARSupport(bool supported)
        {
            _arBadge.SetActive(supported);
        }

        /// <summary>
        /// Sets the completion based on bool value
        /// </summary>
        /// <param name="completed">If <c>true</c>, the completion badge is shown; if <c>false</c> it is hidden.</param>
        public void SetCompletion(bool completed)
        {
            _completeBadge.gameObject.SetActive(completed);
        }

        /// <summary>
        ///     Sets the description text of the download indicator.
        /// </summary>
        /// <param name="description">The description.</param>
        public void SetDownloadDescription(string description)
        {
            _loadingProgress.SetDescription(description);
        }

        /// <summary>
        ///     Sets the visibility of the download button.
        /// </summary>
        /// <param name="visible">If <c>true</c>, the button is shown; if <c>false</c> it is hidden.</param>
        public void SetDownloadVisible(bool visible)
        {
            _downloadButton.gameObject.SetActive(visible);
        }

        /// <summary>
        ///     Sets the availability of the launch interaction.
        /// </summary>
        /// <param name="available">If <c>true</c> the item is available for launch; if <c>false</c>, is not.</param>
        public void SetLaunchAvailable(bool available)
        {
            _startButton.interactable = available;
        }

        /// <summary>
        ///     Sets the visibility of the launch button.
        /// </summary>
        /// <param name="visible">If <c>true</c> the icon is shown; if <c>false</c> it is hidden.</param>
        public void SetLaunchVisible(bool visible)
        {
            _startButton.gameObject.SetActive(visible);
        }

        /// <summary>
        ///     Sets the progress of the downloading icon.
        /// </summary>
        /// <param name="progress">The progress.</param>
        public void SetProgress(float progress)
        {
            // HideProgress deactivates the whole bar, so each progress update reactivates it and
            // shows the cancel control again.
            _loadingProgress.gameObject.SetActive(true);
            _loadingProgress.SetProgress(progress);
            _loadingProgress.SetCancelVisible(true);
        }

        /// <summary>
        ///     Sets the visibility of the remove button.
        /// </summary>
        /// <param name="visible">If <c>true</c>, the button is shown; if <c>false</c> it is hidden.</param>
        public void SetRemoveVisible(bool visible)
        {
            _removeButton.gameObject.SetActive(visible);
        }

        /// <summary>
        ///     Sets the element sorting key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <exception cref="ArgumentNullException"><paramref name="key" /> is <see langword="null" />.</exception>
        public void SetSortingKey(string key)
        {
            // Stores the entity key for ordering; the actual position is applied through
            // SetSortOrder.
            SortingKey = key ?? throw new ArgumentNullException(nameof(key));
        }

        /// <summary>
        ///     Sets the visibility of the update button.
        /// </summary>
        /// <param name="visible">If <c>true</c>, the button is shown; if <c>false</c> it is hidden.</param>
        public void SetUpdateVisible(bool visible)
        {
            _updateButton.gameObject.SetActive(visible);
        }

        /// <summary>
        ///     Sets the version text.
        /// </summary>
        /// <param name="versionText">version text</param>
        /// <exception cref="ArgumentNullException"><paramref name="versionText" /> is <see langword="null" />.</exception>
        public void SetVersionText(string versionText)
        {
            _version.text = versionText ?? throw new ArgumentNullException(nameof(versionText));
        }

        /// <summary>
        ///     Sets the license info
        /// </summary>
        /// <param name="visible">If <c>true</c>, the license info is shown; if <c>false</c> it is hidden.</param>
        public void SetLicenseInfo(bool visible)
        {
            // _licenseInfo is already a GameObject; the TextMeshProUGUI used by SetLicenseText
            // must sit on this same object.
            _licenseInfo.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Sets the license text
        /// </summary>
        /// <param name="licenseText">The license text.</param>
        public void SetLicenseText(string licenseText)
        {
            _licenseInfo.GetComponent<TextMeshProUGUI>().SetText(licenseText, true);
        }
        
        /// <summary>
        ///     Initializes this instance with the specified installable entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="presenterFactory">The presenter factory.</param>
        internal void Initialize(
            [NotNull] T entity,
            [NotNull] InstallableEntitySelectionItemPresenterFactory<T> presenterFactory)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (presenterFactory == null)
            {
                throw new ArgumentNullException(nameof(presenterFactory));
            }

            // Creating the presenter immediately fills this view and subscribes to its events, so
            // the serialized references must already be assigned.
            _presenter = presenterFactory.Create(entity, this);
        }

        /// <summary>
        ///     Sorts the element represented by this view.
        /// </summary>
        /// <param name="order">The order.</param>
        internal void SetSortOrder(int order)
        {
            // The position is the sibling index under the current parent, so order 0 puts this
            // item first in the layout.
            transform.SetSiblingIndex(order);
        }

        /// <summary>
        ///     Handles the <see cref="MonoBehaviour.Awake" /> life-cycle event.
        /// </summary>
        private void Awake()
        {
            // Update and download both raise DownloadRequested; the presenter handles them
            // identically by installing the available version.
            _startButton.onClick.AddListener(LaunchEntity);
            _updateButton.onClick.AddListener(DownloadEntity);
            _downloadButton.onClick.AddListener(DownloadEntity);
            _removeButton.onClick.AddListener(RemoveEntity);

            // Starts the bar at zero so a first display does not show stale progress.
            _loadingProgress.SetProgress(0f);
        }

        /// <summary>
        ///     Requests the entity to be downloaded.
        /// </summary>
        private void DownloadEntity()
        {
            // The null check makes the button a no-op until a presenter has subscribed.
            DownloadRequested?.Invoke();
        }

        /// <summary>
        ///     Requests the entity to be launched.
        /// </summary>
        private void LaunchEntity()
        {
            LaunchRequested?.Invoke();
        }

        /// <summary>
        ///     Requests the entity to be removed.
        /// </summary>
        private void RemoveEntity()
        {
            RemoveRequested?.Invoke();
        }
        /// <summary>
        ///     Handles the <see cref="MonoBehaviour.OnDestroy" /> life-cycle event.
        /// </summary>
        private void OnDestroy()
        {
            // Releases the presenter's subscriptions and its language-change handler when the view
            // is destroyed.
            Dispose();
        }
    }
}
