/*
 * Builds the local folder and remote request path for downloading a site asset.
 */
namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class SiteAssetDownloadPathResolver : IDownloadPathResolver<SiteData, SiteAssetData>
    {
        public string ResolveLocalPath(SiteData data, SiteAssetData asset) =>
            "assetBundles" + '/' + data._id + '/' + asset.VersionNo + ".0.0";


        public string ResolveRemotePath(SiteData data, SiteAssetData asset) {
            // Any nonzero BuildUnityAssetBundles adds the windows platform query.
            var suffix = asset.Specification.BuildUnityAssetBundles != 0 ? "?platform=windows" : string.Empty;
            return $"asset/{asset._id}{suffix}";
        }
    }
}
