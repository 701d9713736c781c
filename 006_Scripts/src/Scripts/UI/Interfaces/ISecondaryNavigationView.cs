/*
 * Secondary navigation bar. AppendItem adds a captioned entry with its action, and Clear removes
 * the entries. Events report back navigation and refresh clicks, and the background and refresh
 * button are toggled separately.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface ISecondaryNavigationView : IView
    {
        #region Public Events

        event Action NavigatingBack;

        #endregion

        #region Public Methods

        /// <summary>
        /// Caption and action must not be null, and the returned item is never null, so callers can
        /// use it without a check.
        /// </summary>
        [NotNull]
        ISelectableItem AppendItem([NotNull] IImmediateTranslations caption, [NotNull] Action action);

        void Clear();

        void SetNavigationBackground(bool isActive);

        /// <summary>
        /// RefreshButtonClick is paired with ShowRefreshButton below, which takes the visibility
        /// flag.
        /// </summary>
        event Action RefreshButtonClick;

        void ShowRefreshButton(bool visible);
        #endregion
    }
}
