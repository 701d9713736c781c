/*
 * Item display with a translated title, a translated description and a thumbnail texture, and
 * every argument must not be null. The selection, phase and introduction views reuse this
 * contract.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Components
{
    public interface IItemView
    {
        #region Methods

        void SetDescription([NotNull] IImmediateTranslations description);
        void SetThumbnail([NotNull] Texture thumbnail);
        void SetTitle([NotNull] IImmediateTranslations title);

        #endregion
    }
}
