/*
 * Snapshots a session's authentication state at construction and switches it to NotAuthenticated
 * once that session raises LoggedOut; nothing here sets it back.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// An authentication state from a session.
    /// </summary>
    internal sealed class SessionAuthenticationStateProvider : IAuthenticationStateProvider
    {
        /// <inheritdoc />
        public AuthenticationState Authenticated { get; private set; }

        internal SessionAuthenticationStateProvider([NotNull] IUserSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            Authenticated = session.Authenticated;
            // The lambda keeps this provider reachable for as long as the session holds it and is
            // not unsubscribed here.
            session.LoggedOut += () => Authenticated = AuthenticationState.NotAuthenticated;
        }
    }
}
