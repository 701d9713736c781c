/*
 * Finds the folder that holds the current site file and lists files in a folder through an
 * injected directory wrapper. The folder is computed once in the constructor from the site
 * loader's current path, so later site changes do not alter SiteDirectoryPath.
 */
#nullable enable
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.UI.SitePlanner.PDFViewer
{
    public class PDFLoader : IPDFLoader
    {
        private readonly IDirectoryWrapper _directoryWrapper;

        [NotNull] public string SiteDirectoryPath { get; }


        public PDFLoader([NotNull] SiteLoaderPresenter siteLoaderPresenter,
                         [NotNull] IDirectoryWrapper directoryWrapper)
        {
            if (siteLoaderPresenter == null)
            {
                throw new ArgumentNullException(nameof(siteLoaderPresenter));
            }

            _directoryWrapper = directoryWrapper ?? throw new ArgumentNullException(nameof(directoryWrapper));

            SiteDirectoryPath = GetParentDirectoryPath(siteLoaderPresenter.GetCurrentSitePath());
        }

        /// <summary>
        /// Cuts at the last '/', so "sites/a/plan.site" gives "sites/a". A path without '/',
        /// including one using only backslashes, gives an empty string.
        /// </summary>
        private string GetParentDirectoryPath(string path)
        {
            if (path.Contains("/"))
            {
                return path.Substring(0, path.LastIndexOf('/'));
            }

            return string.Empty;
        }

        /// <summary>
        /// Matching follows IDirectoryWrapper's GetFilteredFilesPathList; SiteplannerPDFPresenter
        /// passes ".pdf" as the filter.
        /// </summary>
        public List<string> LoadPDFFilesFromPath(string path, string pdfFilter)
        {
            return _directoryWrapper.GetFilteredFilesPathList(path, pdfFilter);
        }
    }
}
