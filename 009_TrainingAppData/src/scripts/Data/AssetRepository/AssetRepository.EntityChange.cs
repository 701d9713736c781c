/*
 * Rebuilds the list of resolved asset paths from the entity's "assets.json" each time the current
 * entity changes.
 */
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed partial class AssetRepository<TInstallableEntity>
    {
        /// <summary>Lists the absolute paths of the current entity's installed assets (its 'assets.json', as downloaded).</summary>
        private void HandleEntityChange([CanBeNull] TInstallableEntity entity)
        {
            // Disposing the previous load first stops a slower load for the old entity from adding
            // paths to the cleared list.
            _subscription?.Dispose();
            _assets.Clear();
            if (entity == null)
            {
                return;
            }

            var path = _relativePathResolver.ResolveRelativePath(entity);
            // Only assets matching the platform filter are added, one at a time as they arrive.
            // CatchIgnore turns a missing or broken assets.json into an empty list instead of a
            // failure.
            _subscription = _loader.LoadDataArray<AssetData>(path + "/assets.json")
                                   .Where(_platformFilter.IsMatchingPlatform)
                                   .CatchIgnore()
                                   .Subscribe(asset => _assets.Add(_loader.ResolvePath($"{path}/assets/{asset.Path}")));
        }
    }
}
