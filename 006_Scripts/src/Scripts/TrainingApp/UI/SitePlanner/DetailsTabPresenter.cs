using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.SitePlanner;
using JetBrains.Annotations;
using System;
using System.IO;
using UniRx;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Handles the updates of the <see cref="DetailsTabView"/> using the
    /// data from the domain.
    /// </summary>
    public class DetailsTabPresenter : IDisposable
    {
        /// <summary>
        /// The view instance used to display data.
        /// </summary>
        private readonly DetailsTabView _view;
        /// <summary>
        /// The content data instance
        /// </summary>
        private readonly Site _SiteData;
        
        /// <summary>
        /// The subscription to the observable thumbnail.
        /// </summary>
        private IDisposable _subscription;

        /// <summary>
        /// Constructs an instance of the class <see cref="DetailsTabPresenter"/>.
        /// </summary>
        /// <param name="view">The view instance of the details tab panel.</param>
        /// <param name="currentEntityProvider">The domain entity provider for site details panel view.</param>
        public DetailsTabPresenter([NotNull] DetailsTabView view, [NotNull] ICurrentEntityProvider<InstallableSite> currentEntityProvider)
        {
            // A null Current throws, with the parameter name "Current", before any field is set.
            var information = currentEntityProvider.Current ?? throw new ArgumentNullException(nameof(currentEntityProvider.Current));
            _SiteData = information.SiteData;
            _view = view ?? throw new ArgumentNullException(nameof(view));
            // The content is filled once at construction. Calling UpdateDetailsTabContent again
            // refreshes it.
            UpdateDetailsTabContent();
        }

        /// <summary>
        /// Updates the contents of Details tab panel including Site title, thumbnail and file size.
        /// </summary>
        public void UpdateDetailsTabContent()
        {
            _view.SetTitle(_SiteData.Title);
            // The previous thumbnail subscription is disposed so that an older thumbnail cannot
            // overwrite a newer one.
            _subscription?.Dispose();
            _subscription = _SiteData.Thumbnail.ObserveOnMainThread().Subscribe(_view.SetThumbnail);
        }

        /// <summary>
        /// Sets the site file size.
        /// </summary>
        ///<param name="fileSize">It gets the size of the file i.e the site file.</param>
        public void SetFileSizeCount(double fileSize)
        {
            /* Calculate the file size.
              * File size is measured in bytes hence calculate the file size in Mb
              * 1 Mb  = 1024 * 1024  ( 1 Megabyte or MB = Kilobyte × Kilobyte = 1024 KB × 1024 KB= 1,048,576 bytes )*/
            var result = fileSize / 1048576;
            // For example, 1,572,864 bytes gives 1.5, shown as "1.5 MB", and 5,242,880 bytes gives
            // "5 MB". Math.Round rounds midpoints to even by default, and the decimal separator
            // follows the current culture.
            _view.SetFileSize(Math.Round(result, 2) + " MB");
        }
        /// <summary>
        /// Dispose the unmanaged resources in unity.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
