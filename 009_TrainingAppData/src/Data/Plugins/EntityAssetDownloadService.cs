/*
 * Downloads the assets for the current platform for one piece of content. It loads the asset list
 * from the remote "assets" location and keeps only the entries the filter accepts. It then copies
 * each asset file into local storage and finally writes the updated list to "assets.json".
 * Progress is split into slices for listing, copying and writing, and each asset gets its own
 * slice.
 */
using System;

using JetBrains.Annotations;

using UniRx;

using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data
{
    public sealed class EntityAssetDownloadService<TData, TVersionData>
        : IFragmentDownloadService<ContentWithVersion<TData, TVersionData>>
        where TData : class 
        where TVersionData : class
    {
        /// <summary>
        /// The same filter decides which assets apply to the platform and what local file name each
        /// asset gets.
        /// </summary>
        private readonly Equipment.IAssetPlatformFilter _filter;

        public EntityAssetDownloadService([NotNull] Equipment.IAssetPlatformFilter filter)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        public float EstimatedEffort => 10;

        public IObservable<Unit> Download(ContentWithVersion<TData, TVersionData> deviceVersion,
            DownloadDriver driver)
        {
            driver = driver.WithDescription("assets");

            var slices = driver.BalancedSplit(1, 10, 1);

            return driver.LoadDataArray<AssetData>("assets", slices[0])
                .Where(_filter.IsMatchingPlatform)
                .SelectManyWithProgress(slices[1], (asset, slice) => DownloadAsset(driver.WithProgress(slice), asset))
                .SelectMany(assets => driver.Store("assets.json", assets, slices[2]));
        }

        [NotNull]
        private IObservable<AssetData> DownloadAsset([NotNull] DownloadDriver driver, [NotNull] AssetData asset)
        {
            // An asset without a remote path stops the whole download with an error naming that
            // asset.
            var remotePath = asset.Path ?? 
                throw new IncompleteDataException(asset.Name, nameof(AssetData.Path));

            var assetName = _filter.GetLocalAssetName(asset);

            // Makes two slices from the arguments 0.75 and 0.25. The first is used while loading
            // this asset and the second while storing it.
            var slices = driver.BalancedSplit(0.75f, 0.25f);

            return driver.LoadData(remotePath, slices[0])
                .SelectMany(data => driver.StoreData("assets/" + assetName, data, slices[1]))
                .Select(_ =>
                {
                    // The path is switched from the remote source to the local file name, so the
                    // list later written to assets.json points at the downloaded copies. The asset
                    // object itself is modified.
                    asset.Path = assetName;
                    return asset;
                });
        }
    }
}
