using UnityEngine;
using TriLibCore;
using TriLibCore.Utils;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Routes TriLib load callbacks to virtual hooks that derived loaders override.
    /// </summary>
    public class SiteLoaderBase : MonoBehaviour, ISiteLoaderBase
    {
        /// <summary>
        /// The loaded root game object
        /// </summary>
        public GameObject RootGameObject { get; protected set; }
        /// <summary>
        /// The loader options
        /// </summary>
        protected AssetLoaderOptions AssetLoaderOptions;
        /// <summary>
        /// A singleton instance of the site loader
        /// </summary>
        public static SiteLoaderBase Instance { get; private set; }
        /// <summary>
        /// SiteLoader uses this as the delay in seconds between consecutive model-file loads.
        /// </summary>
        protected const float InputMultiplierRatio = .1f;
        protected const float MaxPitch = 80f;

        /// <summary>
        /// Loads a 3D model from a file path
        /// </summary>
        /// <param name="filePath">A filesystem virtual file path to the model file e.g. "C:/3DObject.fbx"</param>
        /// <returns></returns>
        public AssetLoaderContext LoadModelFromFile(string filePath)
        {
            // Create a copy of the default Loader Options.
            var assetLoaderOptions = AssetLoader.CreateDefaultLoaderOptions(false);

            // Each call uses its own fresh default options object.
            return AssetLoader.LoadModelFromFile(filePath,
                assetLoaderContext => OnLoad(assetLoaderContext),
                assetLoaderContext => OnMaterialsLoad(assetLoaderContext),
                (context, progress) => OnProgress(context, progress),
                contextualizedError => OnError(contextualizedError),
                null,
                assetLoaderOptions);
        }

        protected virtual void Start()
        {
            Dispatcher.CheckInstance();
            // Instance is set only in Start. When several loaders exist, the last one started
            // wins.
            Instance = this;
        }

        public virtual void OnProgress(AssetLoaderContext assetLoaderContext, float value) {}

        public virtual void OnError(IContextualizedError contextualizedError)
        {
            Debug.LogError($"An error occurred while loading your Model: {contextualizedError.GetInnerException()}");
            // Cleared so that code checking RootGameObject sees that no model was loaded.
            RootGameObject = null;
        }

        public virtual void OnLoad(AssetLoaderContext assetLoaderContext) {}

        public virtual void OnMaterialsLoad(AssetLoaderContext assetLoaderContext) { }
    }
}
