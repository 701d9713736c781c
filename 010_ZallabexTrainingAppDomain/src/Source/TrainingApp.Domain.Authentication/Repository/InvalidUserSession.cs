/*
 * Represents failed or absent sign-in outcomes as fixed, shared session objects that report no
 * authentication and grant no access, with one static instance per outcome, each built from a
 * short label.
 */
using System;

using Zallabex.Common.Localization;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    public sealed partial class InvalidUserSession : IUserSession
    {
        /// <summary>
        /// Handlers are discarded on subscription, so this event is never raised and attaching to
        /// it holds no reference.
        /// </summary>
        public event Action LoggedOut
        {
            add { }
            remove { }
        }

        IAccessPermission IUserSession.AccessPermission => NoAccessPermission.Instance;

        AuthenticationState IUserSession.Authenticated => AuthenticationState.NotAuthenticated;

        IUserInformation IUserSession.UserInformation { get; }

        public string Username { get; }

        /// <summary>
        /// Logging out does nothing, since there is no authenticated state to clear.
        /// </summary>
        void IUserSession.LogOut()
        {
        }

        [NotNull]
        public static IUserSession BadPassword { get; } = new InvalidUserSession("Bad Password");

        [NotNull]
        public static IUserSession InvalidUsernameOrPassword { get; } = new InvalidUserSession("Invalid Username or Password");

        [NotNull]
        public static IUserSession InvalidVerificationCode { get; } = new InvalidUserSession("Invalid Verification Code");

        [NotNull]
        public static IUserSession None { get; } = new InvalidUserSession("None");

        public static IUserSession TooManyTries { get; } = new InvalidUserSession("Too Many Tries");

        [NotNull]
        public static IUserSession UnknownError { get; } = new InvalidUserSession("Unknown Error");
    }
}
