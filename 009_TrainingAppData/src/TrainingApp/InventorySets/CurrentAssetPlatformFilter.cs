/*
 * Selects assets for the running device. The platform is read from Unity's Application.platform
 * once, when the filter is built. It maps to iOS or Android, with every other platform, the editor
 * included, becoming Universal, and is then compared with each asset's Platform.
 */
using System.IO;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class CurrentAssetPlatformFilter : IAssetPlatformFilter
    {
        /// <summary>
        /// Takes the last path segment, so "bundles/ios/site.bundle" gives "site.bundle"; a missing
        /// Path throws IncompleteDataException.
        /// </summary>
        public string GetLocalAssetName(AssetData asset) =>
            Path.GetFileName(asset.Path ?? throw new IncompleteDataException(asset.Name, nameof(asset.Path)));

        public bool IsMatchingPlatform(AssetData asset) =>
            asset.Platform == _platform;

        private static AssetPlatform GetCurrentPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return AssetPlatform.iOS;
                case RuntimePlatform.Android:
                    return AssetPlatform.Android;
                default:
                    return AssetPlatform.Universal;
            }
        }

        private readonly AssetPlatform _platform = GetCurrentPlatform();
    }
}
