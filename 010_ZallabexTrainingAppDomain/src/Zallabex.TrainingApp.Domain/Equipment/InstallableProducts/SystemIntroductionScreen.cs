/*
 * One screen of a module: a key and an image stream paired with the hotspots placed on the image.
 * The hotspots are copied into an array when the screen is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// One screen of a system introduction module: an image with hotspots.
    /// </summary>
    public sealed class SystemIntroductionScreen
    {
        public SystemIntroductionScreen([NotNull] string key, [NotNull] IObservable<Texture> image,
                                        [NotNull, ItemNotNull] IEnumerable<SystemIntroductionHotspotBase> hotspots)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Image = image ?? throw new ArgumentNullException(nameof(image));
            // ToArray enumerates the source once, so a lazily built sequence is not run again on
            // each read.
            Hotspots = hotspots?.ToArray() ?? throw new ArgumentNullException(nameof(hotspots));
        }

        /// <summary>
        /// The property is typed as a sequence but backed by the array, in the order given.
        /// </summary>
        [NotNull, ItemNotNull]
        public IEnumerable<SystemIntroductionHotspotBase> Hotspots { get; }

        [NotNull]
        public IObservable<Texture> Image { get; }

        [NotNull]
        public string Key { get; }
    }
}
