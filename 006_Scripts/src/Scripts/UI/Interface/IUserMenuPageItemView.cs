/*
 * Entry in a user menu page list. It shows a non-null translated title and raises Selected when
 * chosen.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IUserMenuPageItemView
    {
        #region Public Events

        event Action Selected;

        #endregion

        #region Public Methods

        void SetTitle([NotNull] IImmediateTranslations title);

        #endregion
    }
}
