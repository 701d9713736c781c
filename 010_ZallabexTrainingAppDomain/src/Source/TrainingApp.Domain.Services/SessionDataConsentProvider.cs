using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A decorator for user session and information.
    /// </summary>
    internal sealed class SessionDataConsentProvider : IDataConsentProvider
    {
        /// <inheritdoc />
        public DataConsent DataConsent { get; private set; }

        internal SessionDataConsentProvider([NotNull] IUserInformation userInformation)
        {
            if (userInformation == null)
            {
                return; // a session that is not signed in has no user information, nor consent
            }

            // Takes the current consent, then follows changes. With null userInformation,
            // DataConsent stays at default(DataConsent).
            DataConsent = userInformation.DataConsent;
            // The handler is never removed, so the user information keeps this provider reachable.
            userInformation.DataConsentChanged += UpdateDataConsent;
        }

        private void UpdateDataConsent(DataConsent dataConsent)
        {
            DataConsent = dataConsent;
        }
    }
}
