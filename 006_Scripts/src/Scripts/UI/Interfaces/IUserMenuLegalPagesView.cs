/*
 * Legal pages list in the user menu. AddItem adds a non-null title and action and returns nothing,
 * and Clear empties the list.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuLegalPagesView
    {
        #region Internal Methods

        void AddItem([NotNull] IImmediateTranslations title, [NotNull] Action action);

        void Clear();

        #endregion
    }
}
