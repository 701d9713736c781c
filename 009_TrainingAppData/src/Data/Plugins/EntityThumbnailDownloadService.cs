using System;
using System.IO;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Downloads an entity's thumbnail into its version folder and points the entry's thumbnail at it
    /// ('&lt;version&gt;/&lt;file&gt;', beside the entity's version folders), so it goes with the version.
    /// </summary>
    public sealed class EntityThumbnailDownloadService<TData, TVersionData> : IFragmentDownloadService<ContentWithVersion<TData, TVersionData>>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
    {
        public float EstimatedEffort => 1f;

        public IObservable<Unit> Download(ContentWithVersion<TData, TVersionData> entity, DownloadDriver driver)
        {
            var remotePath = entity.Content.Thumbnail ?? throw new IncompleteDataException(entity.Content.Key, nameof(IContentData.Thumbnail));
            var fileName = Path.GetFileName(remotePath);
            driver = driver.WithDescription("thumbnail");
            var slices = driver.BalancedSplit(3, 1);
            return driver.LoadData(remotePath, slices[0])
                         .SelectMany(data => driver.StoreData(fileName, data, slices[1]))
                         .Do(_ => entity.Content.Thumbnail = $"{entity.Version.ContentVersion}/{fileName}");
        }
    }
}
