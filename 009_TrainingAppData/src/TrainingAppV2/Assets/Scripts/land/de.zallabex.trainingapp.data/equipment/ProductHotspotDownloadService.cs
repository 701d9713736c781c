/*
 * Downloads a device version's hotspot sections and replaces each forward and back hotspot's
 * screen ID with the target screen's key. It then downloads each section's thumbnail and screen
 * images to local files and stores the rewritten sections as hotspots.json. Keys are resolved on
 * each section as it arrives, before that section's assets are fetched. IncompleteDataException
 * errors are rewrapped with "Hotspots" context on the way out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class ProductHotspotDownloadService : IFragmentDownloadService<ContentWithVersion<DeviceOverviewData, DeviceVersionData>>
    {
        #region IDataDownloadService

        public float EstimatedEffort => 50f;

        public IObservable<Unit> Download(ContentWithVersion<DeviceOverviewData, DeviceVersionData> deviceVersion, DownloadDriver driver)
        {
            driver = driver.WithDescription("product/hotspots");
            // The middle 48 parts cover all asset downloads and are weighted by each section's
            // screen count; a section without screens weighs 0.
            var slices = driver.BalancedSplit(1, 48, 1);
            return driver.LoadDataArray<HotspotSectionData>("hotspots", slices[0])
                .Do(ResolveNavigationKeys)
                .SelectManyWithProgress(slices[1], section => section.Screens?.Length ?? 0,
                    (data, slice) => DownloadAssets(driver.WithProgress(slice), data))
                .DoOnError(e => throw (e is IncompleteDataException ie ? new IncompleteDataException(ie, "Hotspots") : e))
                .SelectMany(hotspots => driver.Store(Path.Combine("hotspots.json"), hotspots, slices[2]));
        }

        [NotNull]
        private static IObservable<HotspotSectionData> DownloadAssets([NotNull] DownloadDriver driver, [NotNull] HotspotSectionData section)
        {
            // The thumbnail takes one part and the screens one part each, so with 3 screens the
            // thumbnail gets a quarter of this section's share.
            var slices = driver.BalancedSplit(1, section.Screens?.Length ?? 0);
            // Concat runs the thumbnail download before the screen images. ToArray then waits for
            // both before emitting the section, now holding local paths.
            return Observable.ToArray(Observable.Concat(DownloadSectionThumbnail(driver.WithProgress(slices[0]), section),
                    DownloadSectionImages(driver.WithProgress(slices[1]), section)))
                .Select(_ => section);
        }

        [NotNull]
        private static IObservable<Unit> DownloadSectionImages(
            [NotNull] DownloadDriver driver, [NotNull] HotspotSectionData section)
        {
            var screens = section.Screens ?? throw new IncompleteDataException(section.Key, "Screens");
            // Split gives each screen an equal slice, which is then divided 3:1 between loading
            // and storing. A missing Image throws with the screen's key, and the error is
            // rewrapped with the section key.
            return Observable.Concat(driver.Split(screens.Length).Select((slice, index) =>
                {
                    var screen = screens[index];
                    var remoteImage = screen.Image ?? throw new IncompleteDataException(screen.Key, "Image");
                    var localName = Path.GetFileName(remoteImage);
                    // For example, section "engine" with image "img/s1.png" stores to
                    // "hotspots/engine/s1.png".
                    var path = $"hotspots/{ToPathSegment(section.Key)}/{localName}";
                    const int loadWeight = 3;
                    const int storeWeight = 1;
                    var slices = slice.BalancedSplit(loadWeight, storeWeight);
                    return driver.LoadTexture(remoteImage, slices[0])
                        .SelectMany(texture => driver.StoreTexture(path, texture, slices[1])
                            .DoOnCompleted(() => UnityEngine.Object.Destroy(texture)))
                        .DoOnCompleted(() => screen.Image = path);
                }))
                .DoOnError(e => throw (e is IncompleteDataException ie
                    ? new IncompleteDataException(ie, section.Key, "Screens")
                    : e));
        }

        /// <summary>
        /// Stores the section thumbnail as hotspots/&lt;key&gt;.png beside the section folders; for
        /// example, key "engine" gives "hotspots/engine.png". The Split(2) halves go to loading and
        /// storing.
        /// </summary>
        private static IObservable<Unit> DownloadSectionThumbnail(
            [NotNull] DownloadDriver driver, [NotNull] HotspotSectionData section)
        {
            var slices = driver.Split(2);
            var remoteThumbnail = section.Thumbnail ?? throw new IncompleteDataException(section.Key, "Thumbnail");
            return driver.LoadTexture(remoteThumbnail, slices[0])
                .SelectMany(texture =>
                {
                    const string inlineFolder = "hotspots";
                    var path = $@"{inlineFolder}/{ToPathSegment(section.Key)}.png";
                    return driver.StoreTexture(path, texture, slices[1])
                        .DoOnCompleted(() =>
                        {
                            // Thumbnail is rewritten only once the store has completed, then the
                            // texture is released.
                            section.Thumbnail = path;
                            UnityEngine.Object.Destroy(texture);
                        });
                });
        }

        /// <summary>
        /// Section keys become both a folder name and a file name, so they must be single path
        /// segments.
        /// </summary>
        private static string? ToPathSegment(string? name) =>
            name == "." || name == ".." || name?.IndexOfAny(new[] { '/', '\\' }) >= 0
                ? throw new InvalidDataException($"'{name}' is not a valid path segment.")
                : name;

        /// <summary>
        /// Sets each back hotspot's TargetKey to the key of the screen its BackToScreenID names. An
        /// unknown ID throws with the hotspot's index, and a null BackToScreens also throws, so
        /// every screen must list its back hotspots, even as an empty array.
        /// </summary>
        private static void ResolveBackHotspots([NotNull] ScreenData screen, 
            [NotNull] IDictionary<int, string> keys)
        {
            var backToScreens = screen.BackToScreens ?? throw new IncompleteDataException(screen.Key, "BackToScreens");
            for (var index = 0; index < backToScreens.Length; index++)
            {
                var backHotspot = backToScreens[index];
                backHotspot.TargetKey = keys.TryGetValue(backHotspot.BackToScreenID, out var key)
                    ? key
                    : throw new IncompleteDataException(index, "BackToScreenID");
            }
        }

        /// <summary>
        /// Same rule as the back hotspots, applied to SwitchToScreens through SwitchToScreenID.
        /// </summary>
        private static void ResolveForwardHotspots([NotNull] ScreenData screen,
            [NotNull] IDictionary<int, string> keys)
        {
            var switchToScreens = screen.SwitchToScreens
                ?? throw new IncompleteDataException(screen.Key, "SwitchToScreens");
            for (var index = 0; index < switchToScreens.Length; index++)
            {
                var forwardHotspot = switchToScreens[index];
                forwardHotspot.TargetKey = keys.TryGetValue(forwardHotspot.SwitchToScreenID, out var key)
                    ? key
                    : throw new IncompleteDataException(index, "SwitchToScreenID");
            }
        }

        private static void ResolveNavigationKeys([NotNull] HotspotSectionData section)
        {
            var screens = section.Screens ?? throw new IncompleteDataException(section.Key, "Screens");
            // Maps screen ID to key for the whole section before any hotspot is resolved, since a
            // hotspot may point to a later screen. Two screens with the same ID make ToDictionary
            // throw ArgumentException, and a screen without a key throws IncompleteDataException.
            var screenKeyIndex = screens.ToDictionary(screen => screen.ID,
                screen => screen.Key ?? throw new IncompleteDataException(screen.ID, "Key"));
            foreach (var screen in screens)
            {
                ResolveForwardHotspots(screen, screenKeyIndex);
                ResolveBackHotspots(screen, screenKeyIndex);
            }
        }

        #endregion
    }
}
