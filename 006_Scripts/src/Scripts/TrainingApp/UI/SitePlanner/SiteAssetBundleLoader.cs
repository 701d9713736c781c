/*
 * Picks the Windows asset bundle that sits in the same folder as a site's JSON file.
 */
using Zallabex.TrainingApp.Utilities;
using System.Linq;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Handles the selection of the asset bundle for a site.
    /// </summary>
    internal sealed class SiteAssetBundleLoader
    {
        internal string GetAssetBundleForSite(IDirectoryWrapper _directoryWrapper, string JsonAssetPath)
        {
            string prefix = "_win.bundle";
            // Takes the folder part up to the last '/'; a path without '/' makes Substring throw.
            string assetBundlePath = JsonAssetPath.Substring(0, JsonAssetPath.LastIndexOf('/'));
            var bundleList = _directoryWrapper.GetFilteredFilesPathList(assetBundlePath, ".bundle");
            string winBundle = string.Empty;
            // Lowercases each name so the suffix match ignores case; each match overwrites the
            // last, so the last one listed wins and none gives an empty string.
            foreach (var bundle in bundleList.Where(fileName => fileName.ToLower().Contains(prefix)))
            {
                winBundle = bundle;
            }
            return winBundle;
        }
    }
}
