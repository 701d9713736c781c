/*
 * Constructors of two nested session types of the session provider: each checks its arguments for
 * null and keeps the provider and the user, and the set-password session also keeps a session ID.
 */
using Amazon.Extensions.CognitoAuthentication;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Authentication
{
    public sealed partial class CognitoSessionProvider
    {
        private sealed partial class ResetPasswordSession
        {
            internal ResetPasswordSession([NotNull] CognitoSessionProvider provider, [NotNull] CognitoUser user)
            {
                _provider = provider ?? throw new ArgumentNullException(nameof(provider));
                _user     = user ?? throw new ArgumentNullException(nameof(user));
            }
        }

        private sealed partial class SetPasswordSession
        {
            /// <summary>
            /// Unlike the reset-password session, this one needs a session ID; a null one throws
            /// ArgumentNullException like the other arguments.
            /// </summary>
            internal SetPasswordSession(
                [NotNull] CognitoSessionProvider provider, [NotNull] CognitoUser user, [NotNull] string sessionID)
            {
                _provider  = provider ?? throw new ArgumentNullException(nameof(provider));
                _user      = user ?? throw new ArgumentNullException(nameof(user));
                _sessionID = sessionID ?? throw new ArgumentNullException(nameof(sessionID));
            }
        }
    }
}
