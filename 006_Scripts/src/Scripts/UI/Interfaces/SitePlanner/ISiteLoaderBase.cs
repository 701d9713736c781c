/*
 * Loader for site models through TriLib. LoadModelFromFile starts loading from a path and returns
 * the AssetLoaderContext. The callbacks then receive progress, errors, the loaded model and its
 * loaded materials.
 */
using TriLibCore;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public interface ISiteLoaderBase
    {
        AssetLoaderContext LoadModelFromFile(string filePath);
        /// <summary>
        /// These signatures match the callbacks TriLib's asset loader takes, so an implementation
        /// can pass them straight through.
        /// </summary>
        void OnProgress(AssetLoaderContext assetLoaderContext, float value);
        void OnError(IContextualizedError contextualizedError);
        void OnLoad(AssetLoaderContext assetLoaderContext);
        void OnMaterialsLoad(AssetLoaderContext assetLoaderContext);
    }
}
