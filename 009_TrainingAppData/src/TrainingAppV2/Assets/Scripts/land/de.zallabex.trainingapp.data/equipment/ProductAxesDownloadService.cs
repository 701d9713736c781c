/*
 * Downloads a device version's axis categories and stores them as axes.json. Loading takes two of
 * three progress parts and storing takes one.
 */
using System;
using System.IO;
using Zallabex.TrainingApp.Utilities;
using UniRx;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class ProductAxesDownloadService : IFragmentDownloadService<ContentWithVersion<DeviceOverviewData, DeviceVersionData>>
    {
        #region IDataDownloadService

        public float EstimatedEffort => 0.1f;
        
        public IObservable<Unit> Download(ContentWithVersion<DeviceOverviewData, DeviceVersionData> deviceVersion, DownloadDriver driver)
        {
            driver = driver.WithDescription("product/axes");
            var slices = driver.BalancedSplit(2, 1);
            // ToArray collects every category before anything is stored, so the whole list goes
            // into one file. Path.Combine with a single argument returns that argument unchanged.
            return driver.LoadDataArray<AxisCategoryData>("axisCategories", slices[0])
                .ToArray()
                .SelectMany(categories => driver.Store(Path.Combine("axes.json"), categories, slices[1]));
        }

        #endregion
    }
}
