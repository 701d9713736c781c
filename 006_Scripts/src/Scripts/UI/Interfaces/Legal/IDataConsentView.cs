/*
 * Data consent view built on IView that takes its header and text as non-null translations and
 * raises Accepted or Rejected.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Legal
{
    public interface IDataConsentView : IView
    {
        #region Public Events

        event Action Accepted;
        event Action Rejected;

        #endregion

        #region Public Methods

        void SetText([NotNull] IImmediateTranslations text);
        void SetHeader([NotNull] IImmediateTranslations header);

        #endregion
    }
}
