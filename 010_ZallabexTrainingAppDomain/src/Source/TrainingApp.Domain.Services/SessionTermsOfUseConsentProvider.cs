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
                return; // a session that is not signed in has no user information, nor consent
            }

            // Takes the current terms, then follows changes. With null userInformation, TermsOfUse
            // stays at default(TermsOfUse).
            TermsOfUse = userInformation.TermsOfUse;
            // The handler is never removed, so the user information keeps this provider reachable.
            userInformation.TermsOfUseConsentChanged += UpdateTermsOfUseConsent;
        }

        private void UpdateTermsOfUseConsent(TermsOfUse termsOfUseConsent)
        {
            TermsOfUse = termsOfUseConsent;
        }
    }
}
