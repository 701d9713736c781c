/*
 * Builds the absolute file path of the currently selected site by joining the local data loader's
 * base path with the site's model path. This works only while the app is in the SitePlanner
 * section; any other section, or a missing site selection, throws. SiteLoader uses the result both
 * to find model files and to locate the neighbouring .site file.
 */
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.SitePlanner;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Domain.SitePlanner;
using JetBrains.Annotations;
using System;
using System.IO;
using UnityEngine.Assertions;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public sealed class SiteLoaderPresenter
    {
        [NotNull]
        private IDownloadPathResolver<SiteData, SiteAssetData> _pathResolver;
        [NotNull]
        private ICurrentEntityProvider<InstallableSite> _siteProvider;
        [NotNull]
        private IDataLoader _localDataLoader;
        [NotNull]
        private readonly ICurrentAppSectionProvider _currentAppSectionProvider;
        /// <summary>
        /// SiteLoaderPresenter.
        /// </summary>
        /// <param name="siteProvider">ICurrentEntityProvider{InstallableSite} instance.</param>
        /// <param name="localDataLoader">IDataLoader instance.</param>
        /// <param name="pathResolver">IDownloadPathResolver{SiteData, SiteAssetData} instance.</param>
        /// <param name="currentAppSectionProvider">ICurrentAppSectionProvider instance.</param>
        public SiteLoaderPresenter([NotNull] ICurrentEntityProvider<InstallableSite> siteProvider,
            [NotNull] IDataLoader localDataLoader, [NotNull] IDownloadPathResolver<SiteData, SiteAssetData> pathResolver, [NotNull] ICurrentAppSectionProvider currentAppSectionProvider)
        {
            // Each dependency is required; a null argument throws at construction.
            _siteProvider= siteProvider ?? throw new ArgumentNullException(nameof(siteProvider));
            _localDataLoader = localDataLoader ?? throw new ArgumentNullException(nameof(localDataLoader));
            _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
            _currentAppSectionProvider = currentAppSectionProvider ?? throw new ArgumentNullException(nameof(currentAppSectionProvider)); ;
        }
        public string GetCurrentSitePath()
        {           
            string sitePath;
            // Only the SitePlanner section has a site path; any other section ends in the
            // exception below.
            if (_currentAppSectionProvider.CurrentSection == AppSection.SitePlanner)
            {
                // Having no current site in the SitePlanner section throws rather than returning a
                // partial path.
                if (_siteProvider.Current == null)
                    throw new ArgumentNullException(nameof(_siteProvider.Current));
                // Base "/data" and model path "sites/a/site.fbx" give "/data/sites/a/site.fbx". If
                // the model path is rooted, Path.Combine returns it unchanged.
                sitePath = Path.Combine(this._localDataLoader.BasePath, _siteProvider.Current.ModelPath);                
            }
            else
                throw new System.NullReferenceException("Undefined app section for loading the site.");
            return sitePath;
        }
    }
}
