/*
 * The info-only hotspot: it adds nothing to its base and hands its text argument on as the base's
 * description.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A hotspot that only informs.
    /// </summary>
    public sealed class SystemIntroductionInfoHotspot : SystemIntroductionInfoHotspotBase
    {
        public SystemIntroductionInfoHotspot(Vector2 position, [NotNull] IImmediateTranslations title,
                                             [NotNull] IImmediateTranslations text)
            : base(position, title, text)
        {
        }
    }
}
