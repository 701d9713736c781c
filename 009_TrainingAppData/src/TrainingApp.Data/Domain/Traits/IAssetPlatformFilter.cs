/*
 * Checks whether an asset matches a platform and maps the asset to a local asset name.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public interface IAssetPlatformFilter
    {
        [NotNull]
        string GetLocalAssetName([NotNull] AssetData asset);

        bool IsMatchingPlatform([NotNull] AssetData asset);
    }
}
