/*
 * Downloads a device version's features and fetches each feature's thumbnail texture into
 * features/. It rewrites each feature to point at its local file, then stores the list as
 * features.json. Progress is split 1:10:1 between loading the list, handling the thumbnails and
 * storing.
 */
using System;
using System.IO;
using System.Linq;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class ProductFeaturesDownloadService : IFragmentDownloadService<
        ContentWithVersion<DeviceOverviewData, DeviceVersionData>>
    {
        #region IDataDownloadService

        public float EstimatedEffort => 1f;

        public IObservable<Unit> Download(
            ContentWithVersion<DeviceOverviewData, DeviceVersionData> deviceVersion, DownloadDriver driver)
        {
            var slices = driver.BalancedSplit(1, 10, 1);
            driver = driver.WithDescription("product/features");
            return driver.LoadDataArray<DeviceFeatureData>("features", slices[0]).SelectManyWithProgress(slices[1],
                    (feature, slice) => DownloadThumbnail(driver.WithProgress(slice), feature))
                .SelectMany(features => driver.Store(Path.Combine("features.json"), features, slices[2]));
        }

        [NotNull]
        private static IObservable<DeviceFeatureData> DownloadThumbnail([NotNull] DownloadDriver driver,
            [NotNull] DeviceFeatureData feature)
        {
            // Each thumbnail gives four parts of its share to loading and one to storing. The
            // texture is destroyed once stored, since a Unity texture's native memory is not freed
            // by garbage collection alone.
            var slices = driver.BalancedSplit(4, 1).ToArray();
            var remoteThumbnailPath = feature.Thumbnail ?? throw new IncompleteDataException(feature.ID, "Thumbnail");
            var localName = Path.GetFileName(remoteThumbnailPath);
            return driver.LoadTexture(remoteThumbnailPath, slices[0])
                .SelectMany(texture =>
                    driver.StoreTexture("features/" + localName, texture, slices[1])
                        .Do(_ => UnityEngine.Object.Destroy(texture)))
                .Select(_ =>
                {
                    // Only the file name is kept, relative to features/; for example, remote
                    // "img/a.png" becomes "a.png".
                    feature.Thumbnail = localName;
                    
                    return feature;
                });
        }

        #endregion
    }
}
