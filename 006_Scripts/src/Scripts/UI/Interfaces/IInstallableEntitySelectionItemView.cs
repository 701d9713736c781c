/*
 * Item for installable content. On top of the launch item, it raises download, cancel and remove
 * requests. It is driven through visibility toggles, a progress value, a spinner, version and
 * licence text, and a sorting key. Nothing here derives one flag from another, so the caller sets
 * each one.
 */
using System;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IInstallableEntitySelectionItemView : IContentEntitySelectionItemView, IItemView
    {
        #region Public Events

        event Action DownloadCanceled;
        event Action DownloadRequested;
        event Action RemoveRequested;

        #endregion

        #region Public Properties

        /// <summary>
        /// A non-null key set through SetSortingKey, which a list can read back to order its items.
        /// </summary>
        [NotNull]
        string SortingKey { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Progress and spinner are hidden by two separate calls, so hiding one leaves the other as
        /// it was.
        /// </summary>
        void HideProgress();
        void HideSpinner();
        void SetDownloadDescription([CanBeNull] string description);
        void SetDownloadVisible(bool visible);
        /// <summary>
        /// Launch availability and launch visibility are separate flags, so both need setting when
        /// the launch state changes.
        /// </summary>
        void SetLaunchAvailable(bool available);
        void SetLaunchVisible(bool visible);
        void SetProgress(float progress);
        void SetRemoveVisible(bool visible);
        void SetSortingKey([NotNull] string key);
        void SetUpdateVisible(bool visible);
        void SetVersionText([NotNull] string versionText);
        /// <summary>
        /// This takes only a visibility flag. The text itself comes through SetLicenseText, which
        /// has no null annotation.
        /// </summary>
        void SetLicenseInfo(bool visible);
        void SetLicenseText(string licenseText);
        #endregion
    }
}
