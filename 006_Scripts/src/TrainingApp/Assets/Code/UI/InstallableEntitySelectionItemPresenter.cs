/*
 * Drives one selection-list item for an installable entity, deciding from its versions, install
 * state and license data which buttons, badges and texts the item view shows. The constructor
 * wires view events to the installation, removal and selector services and subscribes to an
 * install already under way. It loads a thumbnail from the content cache or else from the entity's
 * thumbnail stream. Install and removal results are observed on the main thread; when an install
 * ends, successfully or not, the entity is re-read from the local repository and the view rebuilt
 * through UpdateView. Dispose releases the Rx subscriptions and the language-change handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.ALRAREL;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Workflows;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>Presents an item in a <see cref="IContentEntity" /> selection.</summary>
    /// <typeparam name="T">The type of the selectable entity.</typeparam>
    internal sealed class InstallableEntitySelectionItemPresenter<T> : IDisposable where T : class, IInstallableEntity
    {
        /// <summary>The removal service.</summary>
        [NotNull]
        private readonly IContentRemovalService<T> _removalService;

        /// <summary>The installation service.</summary>
        [NotNull]
        private readonly IEntityInstallationService _installationService;

        [NotNull]
        private readonly IInstallableEntitySelectionItemView _view;

        /// <summary>The subscriptions.</summary>
        [NotNull]
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>The selector.</summary>
        [NotNull]
        private readonly IEntitySelector<T> _entitySelector;

        /// <summary>
        /// Subscription for the install started by the download or update button; the previous one
        /// is disposed before each new request subscribes.
        /// </summary>
        [CanBeNull]
        private IDisposable _downloadSubscription;

        /// <summary>The entity represented by this presenter.</summary>
        [NotNull]
        private T _entity;

        /// <summary>
        /// Subscription for the latest removal; disposed and replaced on each remove request.
        /// </summary>
        [CanBeNull]
        private IDisposable _removeSubscription;

        /// <summary>
        /// Subscription for the local-repository lookup made after an install ends; replaced each
        /// time HideProgress runs.
        /// </summary>
        [CanBeNull]
        private IDisposable _updateSubscription;

        /// <summary>The entity service.</summary>
        [NotNull]
        private readonly ILocalRepository<T> _localEntityService;

        /// <summary>The days within which the license shows warning</summary>
        private readonly int _thresholdLicenseDays = 30;

        /// <summary>The English Translation Key</summary>
        private readonly string _englishTranslationKey = "EN";
        /// <summary>
        /// Source of localized license texts; its CurrentLanguageChanged event rebuilds the license
        /// line.
        /// </summary>
        private readonly Translations _translations;

        /// <summary>Initializes a new instance of the <see cref="InstallableEntitySelectionItemPresenter{T}" /> class.</summary>
        /// <param name="entity">The training application.</param>
        /// <param name="view">The view.</param>
        /// <param name="entitySelector">The application selector.</param>
        /// <param name="installationService">The installation service.</param>
        /// <param name="removalService">The removal service.</param>
        /// <param name="localEntityService">The entity manager service.</param>
        /// <param name="cacheContentHandler">The cache service.</param>
        /// <param name="siteType">The site type.</param>
        /// <param name="translations">The translations.</param>
        /// <exception cref="ArgumentNullException">
        ///     If any argument is null.
        /// </exception>
        internal InstallableEntitySelectionItemPresenter(
            [NotNull] T entity,
            [NotNull] IInstallableEntitySelectionItemView view,
            [NotNull] IEntitySelector<T> entitySelector,
            [NotNull] IEntityInstallationService installationService,
            [NotNull] IContentRemovalService<T> removalService,
            [NotNull] ILocalRepository<T> localEntityService,
            [NotNull] Translations translations, 
            [NotNull] ICacheContentHandler cacheContentHandler, 
            [NotNull] ISiteType siteType)
        {
            _entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _entitySelector = entitySelector ?? throw new ArgumentNullException(nameof(entitySelector));
            _installationService = installationService ?? throw new ArgumentNullException(nameof(installationService));
            _removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
            _localEntityService = localEntityService ?? throw new ArgumentNullException(nameof(localEntityService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            // Unsubscribed in Dispose; otherwise a language change would keep calling into this
            // presenter after disposal.
            _translations.CurrentLanguageChanged += HandleLanguageChange;

            // Progress bar and spinner start hidden; the bar becomes visible again when the first
            // progress value reaches ShowProgress.
            _view.HideProgress();
            _view.HideSpinner();

            UpdateView(entity);

            // download progress
            if (installationService.IsInstalling(entity))
            {
                // If an install is already under way for this entity, the constructor subscribes
                // to Install(entity) so progress reaches this view; completion and errors both end
                // in HideProgress.
                _subscriptions.Add(
                                   installationService
                                       .Install(entity)
                                       .ObserveOnMainThread()
                                       .Subscribe(
                                                  ShowProgress,
                                                  HideProgress,
                                                  HideProgress));
            }

            // Cancel goes straight to the installation service with the entity captured at
            // construction, not the _entity that UpdateView may later replace.
            view.DownloadCanceled += () => installationService.CancelInstallation(entity);
            view.DownloadRequested += HandleDownloadRequested;
            view.RemoveRequested += HandleRemoveRequested;
            view.LaunchRequested += HandleLaunchRequested;

            bool hasThumbnail = false;

            // The thumbnail lookup first tries a cache entry keyed by the type name alone. If
            // there is none, the key becomes type name and site type, with the business category
            // appended when the site type is SampleSites, e.g. TypeName_SiteType_Category.
            var cachekey = typeof(T).Name;
            if (cacheContentHandler.LoadThumbnailsFromCache(cachekey) == null)
            {
                cachekey = typeof(T).Name + "_" + siteType.GetSiteType() +
                           (siteType.GetSiteType() == SitePlannerContext.SampleSites
                               ? "_" + siteType.GetSiteBusinessCategoryType().ToString()
                               : string.Empty);
            }
            // The cache is queried again under the chosen key; an entry whose key equals the
            // entity's CacheID supplies the thumbnail bytes.
            if (cacheContentHandler.LoadThumbnailsFromCache(cachekey) != null)
            {
                foreach (KeyValuePair<string, byte[]> thumbnail in cacheContentHandler.LoadThumbnailsFromCache(cachekey))
                {
                    if (thumbnail.Key == entity.CachedContentData.CacheID)
                    {
                        _view.SetThumbnail(GetThumbnail(thumbnail.Value));
                        hasThumbnail = true;
                    }
                }
            }

            // Without a cached match, the thumbnail comes from the entity's Thumbnail observable,
            // delivered on the main thread and kept in _subscriptions.
            if (!hasThumbnail)
            {
                _subscriptions.Add(entity.Thumbnail
                    .ObserveOnMainThread()
                    .Subscribe(_view.SetThumbnail));
            }

            // Completion Status
            if (_entity is InstallableWorkflow)
            {
                // The completion badge applies to workflow entities alone and is read here once by
                // entity key from a shared static instance; nothing in this class refreshes it
                // later.
                var isCompleted = WorkflowCompletionTest.Instance._WorkflowCompletion
                    .IsWorkflowCompleted(_entity.Key);

                view.SetCompletion(isCompleted);
            }
        }

        private Texture GetThumbnail(byte[] thumbnailData)
        {
            // LoadImage resizes the texture to the decoded image, so the initial 1 by 1 size does
            // not limit it.
            var thumbnail = new Texture2D(1, 1);
            thumbnail.LoadImage(thumbnailData);
            return thumbnail;
        }

        /// <summary>Disposes of this instance.</summary>
        public void Dispose()
        {
            // Removing the handler first stops language changes from rebuilding the license text
            // while the subscriptions are being released.
            _translations.CurrentLanguageChanged -= HandleLanguageChange;
            _downloadSubscription?.Dispose();
            _subscriptions.Dispose();
            _removeSubscription?.Dispose();
            _updateSubscription?.Dispose();
        }

        /// <summary>Builds the version string for the specified available and installed version.</summary>
        /// <param name="availableVersion">The available version.</param>
        /// <param name="installedVersion">The installed version.</param>
        /// <returns>The version string.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="availableVersion" /> is <see langword="null" />.</exception>
        [NotNull]
        private static string BuildVersionString(
            [NotNull] Version availableVersion,
            [CanBeNull] Version installedVersion)
        {
            if (availableVersion == null)
            {
                throw new ArgumentNullException(nameof(availableVersion));
            }

            // Examples: available 1.2 with installed 1.2 gives "1.2"; installed 1.1 gives "1.1
            // (1.2)"; nothing installed gives "(1.2)", the bracketed part being the version
            // offered.
            if (installedVersion != null &&
                Equals(
                       availableVersion,
                       installedVersion))
            {
                return $"{installedVersion}";
            }

            return installedVersion == null
                ? $"({availableVersion})"
                : $"{installedVersion} ({availableVersion})";
        }

        private void HandleDownloadRequested()
        {
            // Launch, download and update buttons are hidden at once; they come back when
            // HideProgress re-reads the entity after the install ends.
            HideDuringDownload();
            // Disposing the previous subscription keeps repeated clicks from leaving several
            // progress handlers attached to this view.
            _downloadSubscription?.Dispose();

            _downloadSubscription = _installationService
                                .Install(_entity)
                                .ObserveOnMainThread()
                                .Subscribe(
                                           ShowProgress,
                                           HideProgress,
                                           HideProgress);
        }

        private void HandleRemoveRequested()
        {
            _removeSubscription?.Dispose();
            // Each value emitted by the removal stream marks the entity as not installed and
            // rebuilds the view, which then offers Download instead of Launch and Remove.
            _removeSubscription = _removalService
                                .Remove(_entity)
                                .ObserveOnMainThread()
                                .Subscribe(unit =>
                                {
                                    _entity.InstalledVersion = null;
                                    UpdateView(_entity);
                                });
        }

        private void HandleLaunchRequested()
        {
            _entitySelector.Select(_entity);
        }

        private void HideDuringDownload()
        {
            _view.SetLaunchVisible(false);
            _view.SetDownloadVisible(false);
            _view.SetUpdateVisible(false);
        }

        private void HideProgress()
        {
            // Runs when an install stream completes or fails. The entity is then looked up again
            // in the local repository by Key. A match replaces _entity and refreshes the view; no
            // match resets the buttons from the entity held so far.
            _view.HideProgress();

            _updateSubscription?.Dispose();
            _updateSubscription = _localEntityService
            .GetAllFromLocal()
            .SingleOrDefault(e => string.Equals(e.Key, _entity.Key))
            .ObserveOnMainThread()
            .Subscribe(downloadedEntity =>
            {
                if (downloadedEntity == null)
                {
                    ResetButtonOnDownloadingCancel();
                    return;
                }
                UpdateView(downloadedEntity);
            });
        }

        /// <summary>
        /// Error handler for the install stream; the exception is not shown, and the item is
        /// refreshed the same way as on completion.
        /// </summary>
        private void HideProgress(Exception exception)
        {
            HideProgress();
        }

        private void ShowProgress(CurrentDownloadProgress progress)
        {
            _view.SetProgress(progress.Progress);
            _view.SetDownloadDescription(progress.Description);
        }

        private void UpdateView(
            [CanBeNull] T entity)
        {
            if (entity == null)
            {
                // a null entity means the entity has been deleted.
                return;
            }

            // The presented entity is replaced, so later clicks, removals and license refreshes
            // use this instance.
            _entity = entity;
            _view.SetVersionText(BuildVersionString(
                                                    entity.AvailableVersion,
                                                    entity.InstalledVersion));
            _view.SetARSupport(entity.ARSupport);

            _view.SetDescription(entity.Description);
            _view.SetSortingKey(entity.Key);
            _view.SetTitle(entity.Title);

            var installing = _installationService.IsInstalling(entity);
            var updateforce = entity.InstalledVersion != null && entity.InstalledVersion < entity.AvailableVersion &&
                // If the update is not forced and there is an existing installed version, 
                // the user can launch the respective app even though its is outdated.
                entity.ForceUpdate;

            // Example, not installing: installed 1.0, available 1.1, ForceUpdate set gives Launch
            // shown but not interactable, Update shown, Download and Remove hidden. Installed 1.1
            // gives Launch and Remove; nothing installed gives Download alone. While installing,
            // launch, download, update and remove are all hidden.
            _view.SetLaunchVisible(entity.InstalledVersion != null && !installing);
            _view.SetLaunchAvailable(!updateforce);

            _view.SetDownloadVisible(
                                     !installing && entity.InstalledVersion == null);
            _view.SetUpdateVisible(
                                   !installing && entity.InstalledVersion != null &&
                                   entity.InstalledVersion < entity.AvailableVersion);
            _view.SetRemoveVisible(
                                   !installing && entity.InstalledVersion != null &&
                                   entity.InstalledVersion >= entity.AvailableVersion);

            // License handling runs last because an expired license overrides the launch and
            // update settings made above.
            SetLicenseInformation(entity);
        }

        private void ResetButtonOnDownloadingCancel()
        {
            // Applies the same button rules as UpdateView to the entity held so far, without
            // touching texts or license information; used when the repository holds no matching
            // entity after an install ends.
            T entity = _entity;
            var updateforce = entity.InstalledVersion != null && entity.InstalledVersion < entity.AvailableVersion &&
                // If the update is not forced and there is an existing installed version, 
                // the user can launch the respective app even though its is outdated.
                entity.ForceUpdate;
            var installing = _installationService.IsInstalling(_entity);

            _view.SetLaunchVisible(entity.InstalledVersion != null && !installing);
            _view.SetLaunchAvailable(!updateforce);

            _view.SetDownloadVisible(
                                     !installing && entity.InstalledVersion == null);
            _view.SetUpdateVisible(
                                   !installing && entity.InstalledVersion != null &&
                                   entity.InstalledVersion < entity.AvailableVersion);
            _view.SetRemoveVisible(
                                   !installing && entity.InstalledVersion != null &&
                                   entity.InstalledVersion >= entity.AvailableVersion);
        }

        private void HandleLanguageChange()
        {
            SetLicenseInformation(_entity);
        }

        private void SetLicenseInformation(T installableEntity)
        {
            if (installableEntity.LicenseInformation == null)
            {
                return;
            }

            // LicenseStart must match this exact pattern in invariant culture, or ParseExact
            // throws FormatException; LicenseDuration must have a value, since its Value is read.
            var licenseStartDate = DateTime.ParseExact(installableEntity.LicenseInformation.LicenseStart, "yyyy-MM-dd HH:mm:ss",
                CultureInfo.InvariantCulture);
            var licenseEndDate = licenseStartDate.AddDays(installableEntity.LicenseInformation.LicenseDuration.Value);
            DateTime referenceDate = DateTime.Today;

            // Days are counted from today at midnight, or from the license start if that lies in
            // the future, so a license not yet started reports its full duration.
            DateTime checkingDate = (DateTime.Compare(licenseStartDate, referenceDate) > 0)
                ? licenseStartDate
                : referenceDate;

            var firstDuration = (licenseEndDate - checkingDate);

            // Example: a license started 15 days ago at midnight with a 40-day duration ends 25
            // days after today, giving 25 and the countdown text. A remainder of half a day floors
            // to 0, which gives the expires-today text; minus half a day floors to -1, which
            // counts as expired.
            var daysLeft = Math.Floor(firstDuration.TotalDays);

            // Three bands: 0 to 30 days shows the countdown text, more than 30 hides the license
            // line, and below 0 marks the license expired and blocks launch and update.
            if (daysLeft >= 0.0 && daysLeft <= _thresholdLicenseDays)
            {
                SetLicenseInfoTextBasedOnDays(daysLeft);
            }
            else if (daysLeft > _thresholdLicenseDays)
            {
                _view.SetLicenseInfo(false);
            }
            else
            {
                _view.SetLaunchAvailable(false);
                _view.SetUpdateVisible(false);
                _view.SetLicenseInfo(true);
                // The rich-text link id is the entity title's English text, so the renew link
                // carries the same id whatever the current language.
                _view.SetLicenseText(_translations.GetText(new TranslationKey("license/expired"))
                                     + "<link=" + _entity.Title.GetText(_englishTranslationKey) + ">" +
                                     "<color=orange> <u>" + _translations.GetText(new TranslationKey("license/renew")) + "</u></color></link>");
            }
        }

        private void SetLicenseInfoTextBasedOnDays(double daysLeft)
        {
            _view.SetLicenseInfo(true);
            // daysLeft is already floored, so the exact comparison with 0 matches the whole last
            // day.
            if (daysLeft == 0)
            {
                _view.SetLicenseText(_translations.GetText(new TranslationKey("license/expirestoday"))
                                     + "<link=" + _entity.Title.GetText(_englishTranslationKey) + ">" +
                                     "<color=orange> <u>" + _translations.GetText(new TranslationKey("license/renew")) + "</u></color></link>");
                return;
            }
            
            // Other counts show the expires-in text followed by the number and the literal
            // "day(s)", which is not translated.
            _view.SetLicenseText($"{_translations.GetText(new TranslationKey("license/expiresin"))} {daysLeft} day(s)" +
                                 $"<link={_entity.Title.GetText(_englishTranslationKey)}>" +
                                 $"<color=orange> <u>{_translations.GetText(new TranslationKey("license/renew"))}</u></color></link>");
        }
    }
}
