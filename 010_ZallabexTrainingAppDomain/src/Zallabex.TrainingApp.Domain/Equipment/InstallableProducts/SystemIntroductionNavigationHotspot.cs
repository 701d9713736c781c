/*
 * An info hotspot that also leads forward to the screen named by its target key, so a title, a
 * text and the key must all be non-null.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A hotspot that informs and leads forward to another screen.
    /// </summary>
    public sealed class SystemIntroductionNavigationHotspot : SystemIntroductionInfoHotspotBase
    {
        public SystemIntroductionNavigationHotspot(Vector2 position, [NotNull] IImmediateTranslations title,
                                                   [NotNull] IImmediateTranslations text, [NotNull] string targetKey)
            : base(position, title, text)
        {
            // This is checked after the base constructor, so a null title or text throws before a
            // null key does.
            TargetKey = targetKey ?? throw new ArgumentNullException(nameof(targetKey));
        }

        [NotNull]
        public string TargetKey { get; }
    }
}
