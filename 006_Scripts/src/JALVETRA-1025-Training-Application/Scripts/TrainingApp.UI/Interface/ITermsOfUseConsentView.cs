/*
 * Terms-of-use consent view built on IView. It receives the header and body as non-null
 * translations and raises Accepted, with no rejection event.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Legal
{
    public interface ITermsOfUseConsentView : IView
    {
        #region Public Events

        event Action Accepted;

        #endregion

        #region Public Methods

        void SetText([NotNull] IImmediateTranslations text);
        void SetHeader([NotNull] IImmediateTranslations header);

        #endregion
    }
}
