/*
 * Language list in the user menu. AddItem adds a captioned entry with its callback and returns a
 * non-null selectable item, and Clear empties the list.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuLanguageView
    {
        #region Internal Methods

        [NotNull]
        ISelectableItem AddItem([NotNull] IImmediateTranslations caption, [NotNull] Action whenSelected);

        void Clear();

        #endregion
    }
}
