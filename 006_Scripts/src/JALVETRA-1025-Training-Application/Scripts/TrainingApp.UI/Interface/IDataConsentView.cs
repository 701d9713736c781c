/*
 * Consent view that builds its content from a LegalPage, is shown and hidden directly, and reports
 * the choice through Accepted or Rejected. Unlike IDataConsentView, it does not extend IView.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Legal
{
    public interface IDataConsentLegalView
    {
        #region Public Events
        event Action Accepted;
        event Action Rejected;
        #endregion

        #region Public Methods
        void BuildLegalPage(LegalPage page);
        void Show();
        void Hide();
        #endregion
    }
}
