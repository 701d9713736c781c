/*
 * Hardcoded legal page view. It raises separate acceptance events for the page and for terms of
 * use, a header selection with a string, and rejection, and it sets button visibility and state.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Legal
{
    public interface ILegalPageViewHardcoded : IView
    {
        #region Events

        event Action Accepted;
        event Action AcceptedTermsOfUse;
        event Action<string> HeaderSelected;
        event Action Rejected;

        #endregion

        #region Methods


        void HideButtons();

        /// <summary>
        /// This sets both states, while SetAcceptButtonState below changes only accept.
        /// </summary>
        void SetButtonState(bool accept, bool reject);

        void ShowButtons();

        void SetAcceptButtonState(bool accept);

        void HandlePreferances();

        #endregion
    }
}
