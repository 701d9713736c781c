/*
 * Two resolvers for a site's thumbnail path, both built on the relative URL from SiteData's
 * Thumbnail getter.
 */
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class LocalSiteThumbnailPathResolver : IEntityPathResolver<SiteData>
    {
        public string ResolveRelativePath(SiteData entity)
        {
            // Key "k" with thumbnail "files/t.png" gives "assetBundles/k/files/t.png".
            return $"assetBundles/{((IContentData) entity).Key}/{((IContentData) entity).Thumbnail}";
        }
    }



    public sealed class RemoteSiteThumbnailPathResolver : IEntityPathResolver<SiteData>
    {
        public string ResolveRelativePath(SiteData entity)
        {
            // Returns the relative URL as is, or an empty string when it is null.
            return ((IContentData) entity).Thumbnail ?? string.Empty;
        }
    }
}
