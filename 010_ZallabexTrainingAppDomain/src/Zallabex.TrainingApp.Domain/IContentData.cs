using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Represents a content to cache.
    /// </summary>
    public interface IContentData
    {
        /// <summary>
        /// the training exercise key.
        /// </summary>
        [NotNull]
        string Key { get; }

        /// <summary>
        /// The training exercise thumbnail image data.
        /// </summary>
        [CanBeNull]
        string Thumbnail { get; set; }

        /// <summary>
        /// The training exercise cache type either set as content or fallback.
        /// </summary>
        [CanBeNull]
        string CacheType { get; set; }

        /// <summary>
        /// the training exercise content cache ID.
        /// </summary>
        string CacheID { get; }
    }
}
