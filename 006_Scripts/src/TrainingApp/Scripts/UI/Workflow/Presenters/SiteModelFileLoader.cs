/*
 * Lists the files beside a given path that share its extension, using the directory wrapper's
 * filter.
 */
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.IO;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    internal sealed class SiteModelFileLoader
    {        
        internal List<string> GetListOfSiteAssets(IDirectoryWrapper _directoryWrapper, string JsonAssetPath)
        {
            string Extensions = Path.GetExtension(JsonAssetPath);
            // "a/b/x.fbx" searches folder "a/b" for ".fbx" files; a path with no '/' makes
            // Substring throw.
            string parent = JsonAssetPath.Substring(0, JsonAssetPath.LastIndexOf('/'));
            return _directoryWrapper.GetFilteredFilesPathList(parent, Extensions);
        }
    }
}
