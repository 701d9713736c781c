/*
 * Checks that when the identity client is switched offline, a fresh provider logs in with the user
 * stored by an earlier online login and gets an Offline session carrying that user's name.
 */
using Amazon.CognitoIdentityProvider;
using Zallabex.TrainingApp.Domain;
using Xunit;
using static TrainingApp.Tests.Start;

namespace TrainingApp.Tests
{
    /// <summary>Job 2, the session side: CognitoSessionProvider on the sign-in stand-in without the service.</summary>
    [Collection("Engine")]
    public sealed class SessionTests
    {
        public SessionTests() => Configure();

        [Fact]
        public void WithoutTheServiceTheLoginFallsBackToTheStoredUserOffline()
        {
            var provider = Provider();
            // An online login comes first so that a stored user exists to fall back on.
            Await(provider.LogIn(Demo, DemoPassword));
            AmazonCognitoIdentityProviderClient.Offline = true;
            try
            {
                var session = Await(Provider().LogIn(Demo, DemoPassword));

                Assert.Equal((AuthenticationState.Offline, "Demo User"), (session.Authenticated, session.UserInformation.FullName));
            }
            finally
            {
                // Reset in finally because Offline is static and would otherwise carry over into
                // later tests.
                AmazonCognitoIdentityProviderClient.Offline = false;
            }
        }
    }
}
