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
                throw new ArgumentNullException(nameof(userInformation));
            }

            DataConsent = userInformation.DataConsent;
            userInformation.DataConsentChanged += UpdateDataConsent;
        }

        private void UpdateDataConsent(DataConsent dataConsent)
        {
            DataConsent = dataConsent;
        }
    }
}
