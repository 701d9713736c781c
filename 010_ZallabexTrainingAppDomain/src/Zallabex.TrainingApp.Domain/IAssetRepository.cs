using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to resolve an asset bundle to
    /// a specified, absolute path on the local file system.
    /// </summary>
    public interface IAssetRepository
    {
        /// <summary>
        /// Get the absolute path of a given asset bundle
        /// on the local file system.
        /// </summary>
        /// <param name="bundleName">The Unity AssetBundle's name.</param>
        /// <returns>The absolute path of the asset bundle.</returns>
        [CanBeNull]
        string GetAbsoluteAssetPath([NotNull] string bundleName);
    }
}
