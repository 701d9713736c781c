using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Job 14: the cache of listed entries and their thumbnails, kept in step with what is installed.</summary>
    [Collection("Engine")]
    public sealed class CacheTests : ICacheEntity
    {
        private CachedData _cachedData;

        public CachedData GetCachedData() => _cachedData;

        [Fact]
        public void ListedEntriesAndThumbnailsAreCachedAndFollowTheInstalledVersions()
        {
            Engine.Reset();
            _cachedData = ScriptableObject.CreateInstance<CachedData>();
            var cache = new CacheContentHandler(this);
            var thumbnail = new Texture2D(4, 2);
            var before = cache.IsCacheDataAvailable("workflows");

            cache.AddEntityToCache("workflows", Entry("w", "1.0", thumbnail));
            cache.AddEntityToCache("workflows", Entry("x", "1.0", thumbnail));
            Engine.RunFrame();
            cache.CacheContentUpdated("workflows", new Dictionary<string, IInstallableEntity> { ["w"] = Entry("w", "2.0", thumbnail) });

            Assert.False(before);
            Assert.Equal(new[] { ("w", "2.0"), ("x", null) },
                         cache.LoadEntitiesFromCache("workflows").Select(e => (e.Key, e.InstalledVersion?.ToString())).OrderBy(e => e.Key));
            Assert.Equal(new[] { "w", "x" }, cache.LoadThumbnailsFromCache("workflows").OrderBy(t => t.Key).Select(t => t.Key));
            Assert.Equal(thumbnail.EncodeToPNG(), cache.LoadThumbnailsFromCache("workflows")["w"]);
            cache.ClearCacheData("workflows");
            Assert.False(cache.IsCacheDataAvailable("workflows"));
        }

        private static IInstallableEntity Entry(string key, string installed, Texture thumbnail)
        {
            var text = new StaticImmediateText(key);
            var workflow = new Workflow(new Data(key), key, null, new DeviceConfiguration(), text, text, Observable.Return(thumbnail),
                                        BusinessUnit.Default, new LicenseInformation());
            return new InstallableWorkflow(workflow, new EntityVersions(Version.Parse("2.0"), Version.Parse(installed), 1, false), false, null);
        }

        private sealed class Data : IContentData
        {
            internal Data(string key) => Key = CacheID = key;

            public string Key { get; }

            public string Thumbnail { get; set; }

            public string CacheType { get; set; }

            public string CacheID { get; }
        }
    }
}
