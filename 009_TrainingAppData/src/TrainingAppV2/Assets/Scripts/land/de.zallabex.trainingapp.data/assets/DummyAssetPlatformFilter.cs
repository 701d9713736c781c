using System.IO;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// Accepts assets of every platform and names each local asset by its platform folder and file name.
    /// </summary>
    public sealed class DummyAssetPlatformFilter : IAssetPlatformFilter
    {
        #region IAssetPlatformFilter

        /// <summary>
        /// Only the file name of the remote path is kept, prefixed by the platform; e.g. platform
        /// "Android" with path "a/b/x.bundle" gives "Android/x.bundle". A missing path throws
        /// instead of producing a name.
        /// </summary>
        public string GetLocalAssetName(AssetData asset) =>
            $"{asset.Platform}/{Path.GetFileName(asset.Path ?? throw new IncompleteDataException(asset.Name, "Path"))}";

        /// <summary>
        /// Every asset passes, whatever its platform.
        /// </summary>
        public bool IsMatchingPlatform(AssetData asset) => true;

        #endregion
    }
}
