using System;
using System.IO;
using System.Text.RegularExpressions;
using Amazon.CognitoIdentityProvider;
using UnityEngine;
using Zallabex.TrainingApp.Domain;
using Xunit;
using static TrainingApp.Tests.Start;

namespace TrainingApp.Tests
{
    /// <summary>Jobs 2-5, the session side: CognitoSessionProvider on the sign-in stand-in with the shipped users.</summary>
    [Collection("Engine")]
    public sealed class SessionTests
    {
        public SessionTests() => Configure();

        [Fact]
        public void TheRightPasswordSignsInWithTheUsersInformation()
        {
            var provider = Provider();

            var session = Await(provider.LogIn(Demo, DemoPassword));

            Assert.Equal((AuthenticationState.Authenticated, "Demo User", DataConsent.Accepted),
                         (session.Authenticated, session.UserInformation.FullName, session.UserInformation.DataConsent));
            Assert.Same(session, provider.CurrentSession);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            var provider = Provider();

            Assert.Same(InvalidUserSession.InvalidUsernameOrPassword, Await(provider.LogIn(Demo, "wrong-password")));
            Assert.Equal(AuthenticationState.NotAuthenticated, provider.CurrentSession.Authenticated);
        }

        [Fact]
        public void AChallengedFirstLoginSetsANewPasswordThatSignsIn()
        {
            var provider = Provider();

            var challenge = Assert.IsAssignableFrom<ISetNewPasswordSession>(Await(provider.LogIn(NewUser, NewUserPassword)));
            Assert.Equal(AuthenticationState.Authenticated, Await(challenge.SetPassword("Fresh-Pass2")).Authenticated);
            provider.LogOut();

            Assert.Equal(AuthenticationState.Authenticated, Await(provider.LogIn(NewUser, "Fresh-Pass2")).Authenticated);
        }

        [Fact]
        public void WithoutTheServiceTheLoginFallsBackToTheStoredUserOffline()
        {
            var provider = Provider();
            Await(provider.LogIn(Demo, DemoPassword));
            AmazonCognitoIdentityProviderClient.Offline = true;
            try
            {
                var session = Await(Provider().LogIn(Demo, DemoPassword));

                Assert.Equal((AuthenticationState.Offline, "Demo User"), (session.Authenticated, session.UserInformation.FullName));
            }
            finally
            {
                AmazonCognitoIdentityProviderClient.Offline = false;
            }
        }

        [Fact]
        public void AForgottenPasswordIsResetWithTheMailedCode()
        {
            var provider = Provider();
            var mail = new StringWriter();
            var stderr = Console.Error;
            Console.SetError(mail);
            IResetPasswordSession reset;
            try
            {
                reset = Assert.IsAssignableFrom<IResetPasswordSession>(Await(provider.ForgotPassword(Demo)));
            }
            finally
            {
                Console.SetError(stderr);
            }
            var code = Regex.Match(mail.ToString(), @"code for \S+: (\d+)").Groups[1].Value;

            Assert.Equal(AuthenticationState.Authenticated, Await(reset.ResetPassword("Other-Pass3", code)).Authenticated);
            Assert.Same(InvalidUserSession.InvalidUsernameOrPassword, Await(provider.LogIn(Demo, DemoPassword)));
        }

        [Fact]
        public void TheStoredRefreshTokenRestoresTheSessionUntilLogOut()
        {
            Await(Provider().LogIn(Demo, DemoPassword));
            var restarted = Provider();

            var restored = Await(restarted.RestoreSession());
            Assert.Equal((AuthenticationState.Authenticated, "Demo User"), (restored.Authenticated, restored.UserInformation.FullName));
            restarted.LogOut();
            Engine.RunFrame();

            Assert.Equal(AuthenticationState.NotAuthenticated, restarted.CurrentSession.Authenticated);
            Assert.Equal(AuthenticationState.NotAuthenticated, Await(Provider().RestoreSession()).Authenticated);
        }
    }
}
