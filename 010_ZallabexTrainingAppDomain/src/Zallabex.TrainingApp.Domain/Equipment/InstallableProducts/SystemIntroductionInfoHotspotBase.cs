/*
 * Base of the hotspots that show a title and a description, storing both after null checks
 * alongside the position kept by the hotspot base.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A hotspot that shows a title and a description.
    /// </summary>
    public abstract class SystemIntroductionInfoHotspotBase : SystemIntroductionHotspotBase
    {
        protected SystemIntroductionInfoHotspotBase(Vector2 position, [NotNull] IImmediateTranslations title,
                                                    [NotNull] IImmediateTranslations description)
            : base(position)
        {
            // The title is checked before the description, so when both are null the exception
            // names the title.
            Title = title ?? throw new ArgumentNullException(nameof(title));
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        /// <summary>
        /// This holds the text passed by the derived hotspots, whatever they call it.
        /// </summary>
        [NotNull]
        public IImmediateTranslations Description { get; }

        [NotNull]
        public IImmediateTranslations Title { get; }
    }
}
