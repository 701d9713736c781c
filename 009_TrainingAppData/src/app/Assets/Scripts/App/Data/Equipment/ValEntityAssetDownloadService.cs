/*
 * Downloads an asset archive from the driver's base path, saves it as models.zip and unpacks it
 * into the driver's root folder, overwriting existing files.
 */
using System;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ValEntityAssetDownloadService<TData, TVersionData> : IFragmentDownloadService<ContentWithVersion<TData, TVersionData>> where TData : class where TVersionData: class
    {
        public float EstimatedEffort => 10f;

        public IObservable<Unit> Download(ContentWithVersion<TData, TVersionData> deviceVersion, DownloadDriver driver)
        {
            driver = driver.WithDescription("assets");
            // Progress is split 60% for the download and 40% for storing. Extraction reports no
            // progress and runs only after the store emits.
            var slices = ((IProgress<float>) driver).BalancedSplit(0.6f, 0.4f);

            return driver.LoadData(driver.BasePath, slices[0])
                .SelectMany(data => driver.StoreData("models.zip", data, slices[1]))
                .Do(_ => ZipFile.ExtractToDirectory(driver.ResolvePath("models.zip"), driver.ResolvePath(string.Empty), true));
        }
    }
}
