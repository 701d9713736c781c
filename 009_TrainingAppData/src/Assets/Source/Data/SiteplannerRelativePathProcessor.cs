/*
 * Rewrites data paths according to the site type that ISiteType holds at call time, with the rule
 * chosen by the concrete loader or exporter type. Local loaders and exporters get a name prefix,
 * the remote loader gets a version query, and other types or a null site type leave the path
 * unchanged. Because the site type is read on every call, changing it affects the next path
 * processed.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public class SiteplannerRelativePathProcessor : IRelativePathProcessor
    {
        [NotNull] private readonly ISiteType _siteType;

        public SiteplannerRelativePathProcessor([NotNull] ISiteType siteType)
        {
            _siteType = siteType ?? throw new ArgumentNullException("siteType");
        }

        /// <summary>
        /// Matching is by concrete type, so subclasses of RemoteDataLoader or LocalDataLoader also
        /// take those branches.
        /// </summary>
        public string ProcessPathForLoaders(IDataLoader loader, string path)
        {
            switch (loader)
            {
                case RemoteDataLoader _:
                    return ProcessPathForRemoteRepositoryLoading(path);
                case LocalDataLoader _:
                    return ProcessPathForLocalRepositoryLoading(path);
                default:
                    return path;
            }
        }

        /// <summary>
        /// Exporters have only a local rule, so local writes use the same prefixed names that local
        /// loading reads.
        /// </summary>
        public string ProcessPathForExporters(IDataExporter exporter, string path)
        {
            switch (exporter)
            {
                case LocalDataExporter _:
                    return ProcessPathForLocalRepositoryLoading(path);
                default:
                    return path;
            }
        }

        /// <summary>
        /// Example: with ShowCaseSites, "pages.json" becomes "ShowCaseSite_pages.json". The prefix
        /// goes before the whole string, so "content/x" becomes "ShowCaseSite_content/x". Contexts
        /// without a case keep the path.
        /// </summary>
        private string ProcessPathForLocalRepositoryLoading(string path)
        {
            var siteType = _siteType.GetSiteType();
            if (siteType != null)
            {
                var type = siteType.Value;
                switch (type)
                {
                    case SitePlannerContext.LatestProducts:
                        path = "LatestProduct_" + path;
                        break;
                    case SitePlannerContext.ShowCaseSites:
                        path = "ShowCaseSite_" + path;
                        break;
                    case SitePlannerContext.CustomerArea:
                        path = "CustomerArea_" + path;
                        break;
                    case SitePlannerContext.SampleSites:
                        path = "SampleSite_" + path;
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Example: with SampleSites, "pages" becomes "pages?version=Sample Sites", and the space
        /// is not encoded here. CustomerArea has no case, so remote paths stay unchanged for it,
        /// while local paths get a prefix.
        /// </summary>
        private string ProcessPathForRemoteRepositoryLoading(string path)
        {
            var siteType = _siteType.GetSiteType();
            if (siteType != null)
            {
                var type = siteType.Value;
                switch (type)
                {
                    case SitePlannerContext.LatestProducts:
                        path = path + "?version=Latest Products";
                        break;
                    case SitePlannerContext.ShowCaseSites:
                        path = path + "?version=ShowCase Sites";
                        break;
                    case SitePlannerContext.SampleSites:
                        path = path + "?version=Sample Sites";
                        break;
                }
            }

            return path;
        }
    }
}
