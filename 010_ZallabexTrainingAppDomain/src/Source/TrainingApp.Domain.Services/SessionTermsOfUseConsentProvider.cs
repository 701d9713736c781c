using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A decorator for user session and information.
    /// </summary>
    internal sealed class SessionTermsOfUseConsentProvider : ITermsOfUseConsentProvider
    {
        /// <inheritdoc />
        public TermsOfUse TermsOfUse { get; private set; }

        internal SessionTermsOfUseConsentProvider([NotNull] IUserInformation userInformation)
        {
            if (userInformation == null)
            {
                throw new ArgumentNullException(nameof(userInformation));
            }

            TermsOfUse = userInformation.TermsOfUse;
            userInformation.TermsOfUseConsentChanged += UpdateTermsOfUseConsent;
        }

        private void UpdateTermsOfUseConsent(TermsOfUse termsOfUseConsent)
        {
            TermsOfUse = termsOfUseConsent;
        }
    }
}
