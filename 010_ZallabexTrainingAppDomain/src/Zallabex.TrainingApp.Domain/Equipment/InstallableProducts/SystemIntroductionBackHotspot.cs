/*
 * A hotspot at a position that leads back to the screen named by its target key, which must not be
 * null.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A hotspot that leads back to another screen.
    /// </summary>
    public sealed class SystemIntroductionBackHotspot : SystemIntroductionHotspotBase
    {
        public SystemIntroductionBackHotspot(Vector2 position, [NotNull] string targetKey)
            : base(position)
        {
            // A null key throws here, after the base has already stored the position.
            TargetKey = targetKey ?? throw new ArgumentNullException(nameof(targetKey));
        }

        [NotNull]
        public string TargetKey { get; }
    }
}
