/*
 * Exposes authentication, data-consent and terms-of-use state for whichever session the session
 * provider currently holds. On construction and on each SessionChanged, it replaces all three
 * inner providers with new ones built from that session. Reads therefore follow the latest
 * session, while each inner provider tracks changes within its session through its own event
 * subscriptions.
 */
using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Aggregates the various session state providers which can change in relation to each other.
    /// </summary>
    public sealed class SessionStateProvider : IAuthenticationStateProvider, IDataConsentProvider, ITermsOfUseConsentProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionStateProvider"/> class.
        /// </summary>
        /// <param name="sessionProvider"> The session provider. </param>
        public SessionStateProvider([NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null)
            {
                throw new ArgumentNullException(nameof(sessionProvider));
            }

            // UserInformation may be null for a session that is not signed in; both consent
            // providers accept that and leave their values at default.
            var session = sessionProvider.CurrentSession;
            _authenticationStateProvider = new SessionAuthenticationStateProvider(session);
            _dataConsentProvider = new SessionDataConsentProvider(session.UserInformation);
            _termsOfUseConsentProvider = new SessionTermsOfUseConsentProvider(session.UserInformation);
            sessionProvider.SessionChanged += ChangeSession;
        }

        /// <inheritdoc />
        public AuthenticationState Authenticated => _authenticationStateProvider.Authenticated;

        /// <inheritdoc />
        public DataConsent DataConsent => _dataConsentProvider.DataConsent;

        /// <inheritdoc />
        public TermsOfUse TermsOfUse => _termsOfUseConsentProvider.TermsOfUse;

        /// <summary>
        /// The replaced providers stay subscribed to the earlier session's events but are no longer
        /// read from here.
        /// </summary>
        private void ChangeSession([NotNull] IUserSession session)
        {
            _authenticationStateProvider = new SessionAuthenticationStateProvider(session);
            _dataConsentProvider = new SessionDataConsentProvider(session.UserInformation);
            _termsOfUseConsentProvider = new SessionTermsOfUseConsentProvider(session.UserInformation);
        }

        [NotNull]
        private IAuthenticationStateProvider _authenticationStateProvider;

        [NotNull]
        private IDataConsentProvider _dataConsentProvider;

        [NotNull]
        private ITermsOfUseConsentProvider _termsOfUseConsentProvider;
    }
}
