/*
 * Holds one CachedData, fixed at construction, and hands it back; the constructor throws
 * ArgumentNullException whenever the value converts to false.
 */
using System;
using Zallabex.TrainingApp.Data;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public sealed class CacheEntity : ICacheEntity
    {
        [NotNull]
        private readonly CachedData _cachedData;

        public CacheEntity([NotNull] CachedData cachedData)
        {
            _cachedData = cachedData ? cachedData : throw new ArgumentNullException(nameof(cachedData));
        }

        public CachedData GetCachedData() => _cachedData;
    }
}
