/*
 * Drives the program through its login, dashboard, menus, dialogs and loading screen by typing and
 * clicking at scene-object paths. It reads the result back from those paths and from the session
 * provider resolved from the Main container. Each test creates an App in a using block, so the
 * program starts fresh for that test and is disposed when it ends. The statically imported helpers
 * (Click, Type, Text, Shown, LogIn) take no App argument. Tests that need a particular user record
 * edit the identity client's users file before logging in, and some read the file again afterwards
 * to see what was stored.
 */
using System.IO;
using System.Text.RegularExpressions;
using Amazon.CognitoIdentityProvider;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Host;
using Zallabex.TrainingApp.UI;
using Zenject;
using Xunit;
using static TrainingApp.Tests.App;

namespace TrainingApp.Tests
{
    /// <summary>Jobs 1-11 from the program's start: the Splash scene, then Main with MainInstaller, driven as the host drives it.</summary>
    [Collection("Engine")]
    public sealed class MainSceneTests
    {
        /// <summary>
        /// Scene paths shared by several tests, written as slash-separated object names from the
        /// canvas down.
        /// </summary>
        private const string Login = "Canvas/Login", Dashboard = "Canvas/Dashboard", Menu = "Canvas/NavigationBar/LoggedIn/Menu", Feedback = "Canvas/FeedbackDialog";

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheStartShowsTheLoginOrWithAStoredSessionTheDashboard(bool stored)
        {
            // The stored flag chooses whether the program starts with a saved session: false must
            // show the login form only, true the dashboard only.
            using var app = new App(stored);

            Assert.Equal((!stored, stored), (Shown(Login), Shown(Dashboard)));
        }

        [Fact]
        public void TheLoginWaitsForTheTermsOfUseAndTellsOfAWrongPassword()
        {
            using var app = new App();
            Type("Canvas/Login/UsernameField", Start.Demo);
            Type("Canvas/Login/PasswordField", "Wrong-Pass1");
            // Read before the terms-of-use box is ticked; the test expects the login button not to
            // be clickable at that point.
            var withoutTerms = Interactable("Canvas/Login/LogIn");
            Click("Canvas/Login/TermsOfUse", 0.1f);
            // Given a longer wait than the tick box so the refused sign-in can answer before the
            // form and its message are read.
            Click("Canvas/Login/LogIn", 2f);
            var refused = (Shown(Login), Text("Canvas/Notifications/Message"));
            LogIn(Start.Demo, Start.DemoPassword);

            Assert.False(withoutTerms);
            Assert.Equal((true, "Wrong user name or password."), refused);
            Assert.True(Shown(Dashboard));
        }

        [Fact]
        public void AForgottenPasswordIsSetAnewWithTheCodeSent()
        {
            using var app = new App();
            Type("Canvas/Login/UsernameField", Start.Demo);
            Click("Canvas/Login/ForgotPassword", 2f);
            // The reset code is taken from the captured log: the regex keeps the digits after
            // "reset code for <user>: " and types them into the verification field.
            Type("Canvas/Login/VerificationCodeField", Regex.Match(app.Log.ToString(), @"reset code for \S+: (\d+)").Groups[1].Value);
            // The third argument repeats the new password, filling the repeat field that setting a
            // new password uses.
            LogIn(Start.Demo, "Fresh-Pass3", "Fresh-Pass3");

            Assert.True(Shown(Dashboard));
            Assert.Equal("Your password has been changed.", Text("Canvas/Notifications/Message"));
        }

        [Fact]
        public void AFirstLoginSetsTheNewPasswordAskedFor()
        {
            using var app = new App();
            LogIn(Start.NewUser, Start.NewUserPassword);
            // Read after the first attempt: a first login must show the repeat field and ask for a
            // new password instead of reaching the dashboard.
            var asked = (Shown("Canvas/Login/PasswordRepeatField"), Text("Canvas/Notifications/Message"));
            LogIn(Start.NewUser, "New-Pass22", "New-Pass22");

            Assert.Equal((true, "Please choose a new password."), asked);
            Assert.Equal(AuthenticationState.Authenticated, app.Main.Resolve<ISessionProvider>().CurrentSession.Authenticated);
        }

        [Fact]
        public void LoggingOutLeadsBackToTheLoginWithoutThePassword()
        {
            using var app = new App();
            Click("Canvas/Login/DataConsent", 0.1f);
            LogIn(Start.Demo, Start.DemoPassword);
            var offered = Shown(Feedback);
            Click(Menu);
            Click("Canvas/UserMenu/LogOut/Button");

            Assert.True(offered);
            Assert.Equal((true, false, false, false), (Shown(Login), Shown(Dashboard), Shown(Menu), Shown(Feedback)));
            // The password is read from the InputField under the field's object; after logout it
            // must be empty.
            Assert.Equal("", ScreenDump.Find("Canvas/Login/PasswordField").GetComponentInChildren<UnityEngine.UI.InputField>().text);
            Assert.Equal(AuthenticationState.NotAuthenticated, app.Main.Resolve<ISessionProvider>().CurrentSession.Authenticated);
        }

        [Fact]
        public void OfflineTheStoredUserGoesOnToTheDashboardButACredentialsLoginIsToldSoAndStaysAtTheForm()
        {
            // With offline set, the stored session is still restored, but its state must be
            // Offline rather than Authenticated.
            using var app = new App(true, offline: true);
            var restored = (Shown(Dashboard), app.Main.Resolve<ISessionProvider>().CurrentSession.Authenticated);
            Click(Menu);
            Click("Canvas/UserMenu/LogOut/Button");
            // A credentials login while offline must be refused with the offline notice and leave
            // the login form shown.
            LogIn(Start.Demo, Start.DemoPassword);

            Assert.Equal((true, AuthenticationState.Offline), restored);
            Assert.Equal((true, false), (Shown(Login), Shown(Dashboard)));
            Assert.Equal("Offline: only installed content is available.", Text("Canvas/Notifications/Message"));
        }

        [Fact]
        public void AnAcceptedDataConsentIsKeptAndTheLegalPagesAreRead()
        {
            using var app = new App();
            var users = JObject.Parse(File.ReadAllText(AmazonCognitoIdentityProviderClient.UsersFile));
            // Removing the consent attribute from the user's record makes the program ask for
            // consent after login, which the dialog's title read below shows.
            users[Start.Demo]["attributes"]["custom:data_consent"].Parent.Remove();
            File.WriteAllText(AmazonCognitoIdentityProviderClient.UsersFile, users.ToString());
            LogIn(Start.Demo, Start.DemoPassword);
            var asked = Text("Canvas/DataConsent/title");
            Click("Canvas/DataConsent/Accept");
            Click(Menu);
            Click("Canvas/UserMenu/Legal/Button");
            Click("Canvas/UserMenu/Legal/Items/SelectableItemView(Clone)[1]");
            // The page text is read while the page dialog is open, before both legal dialogs are
            // closed.
            var page = Text("Canvas/LegalPages/Contents/PageTabContentEntry(Clone)[1]/text");
            Click("Canvas/LegalPages/Close");
            Click("Canvas/LegalPagesFixed/Close");
            var closed = Shown("Canvas/LegalPages");
            // Opening the same legal item again must show the pages dialog once more, the second
            // value of the last assertion.
            Click("Canvas/UserMenu/Legal/Items/SelectableItemView(Clone)[1]");

            Assert.Equal("Data consent", asked);
            Assert.True(Shown(Dashboard));
            Assert.Equal(DataConsent.Accepted, app.Main.Resolve<ISessionProvider>().CurrentSession.UserInformation.DataConsent);
            Assert.Contains("Demo catalogue of the content server stand-in.", page);
            Assert.Equal((false, true), (closed, Shown("Canvas/LegalPages")));
        }

        [Fact]
        public void TheDataConsentTickedAtTheLoginIsStoredForTheUser()
        {
            using var app = new App();
            var users = JObject.Parse(File.ReadAllText(AmazonCognitoIdentityProviderClient.UsersFile));
            // Consent starts as "0" here, so reading "1" from the file afterwards shows that the
            // box ticked on the login form was stored.
            users[Start.Demo]["attributes"]["custom:data_consent"] = "0";
            File.WriteAllText(AmazonCognitoIdentityProviderClient.UsersFile, users.ToString());
            Type("Canvas/Login/UsernameField", Start.Demo);
            Click("Canvas/Login/DataConsent", 0.1f);
            LogIn(Start.Demo, Start.DemoPassword);

            users = JObject.Parse(File.ReadAllText(AmazonCognitoIdentityProviderClient.UsersFile));
            Assert.Equal("1", (string)users[Start.Demo]["attributes"]["custom:data_consent"]);
            Assert.Equal(DataConsent.Accepted, app.Main.Resolve<ISessionProvider>().CurrentSession.UserInformation.DataConsent);
        }

        [Fact]
        public void ChoosingALanguageChangesTheTexts()
        {
            using var app = new App(true);
            Click(Menu);
            Click("Canvas/UserMenu/Language/Button");
            // Picks a language from the menu's items; the translated labels asserted below show
            // which language that item selects.
            Click("Canvas/UserMenu/Language/Items/SelectableItemView(Clone)[2]");

            Assert.Equal(("Produkte", "Abmelden"), (Text("Canvas/Dashboard/Products/Label"), Text("Canvas/UserMenu/LogOut/Button/Label")));
        }

        [Fact]
        public void TheMenuButtonOpensAndClosesTheUserMenuWithTheUsersInformation()
        {
            using var app = new App(true);
            Click(Menu);
            var shown = (Text("Canvas/UserMenu/UserInformation/Email"), Text("Canvas/UserMenu/UserInformation/Name"),
                         Text("Canvas/UserMenu/UserInformation/Organization"));
            Click(Menu);

            Assert.Equal((Start.Demo, "Demo User", "Zallabex Demo Clinic"), shown);
            Assert.False(Shown("Canvas/UserMenu"));
        }

        [Fact]
        public void TheDashboardLeadsToEverySectionAndHomeBack()
        {
            using var app = new App(true);
            // Each section must load its own scene and hide the dashboard, and Home must unload it
            // and show the dashboard again. The section name is passed as the assertion message,
            // so a failure names the section.
            foreach (var section in new[] { "Products", "Workflows", "SitePlanner", "TechnicianTraining" })
            {
                Click($"Canvas/Dashboard/{section}", 2f);
                Assert.True(SceneManager.GetSceneByName(section).isLoaded, section);
                Assert.False(Shown(Dashboard));
                Click("Canvas/NavigationBar/LoggedIn/Home", 2f);
                Assert.True(Shown(Dashboard));
                Assert.False(SceneManager.GetSceneByName(section).isLoaded, section);
            }

            // After the loop, Back from a chosen site planner context must return to the contexts
            // list.
            Click("Canvas/Dashboard/SitePlanner", 2f);
            Click("Canvas/Contexts/SampleSites");
            Click("Canvas/SecondaryNavigation/BackButton");
            Assert.True(Shown("Canvas/Contexts/SampleSites"));
        }

        [Fact]
        public void ANewerVersionOnTheServerIsOffered()
        {
            using var app = new App(true);
            var offered = Text("Canvas/SoftwareUpdate/VersionLabel");
            Click("Canvas/SoftwareUpdate/No");

            // The update dialog offers the server's version, read from its label before No closes
            // the dialog.
            Assert.Equal("2.0.0", offered);
            Assert.False(Shown("Canvas/SoftwareUpdate"));
        }

        [Fact]
        public void TheLoadingScreenShowsProgressAndNotificationsCloseOnRequest()
        {
            using var app = new App(true);
            // A reporter is started straight from the Main container; a value of 0.4 must read
            // "40%" on the loading label after two frames.
            var progress = app.Main.Resolve<IProgressReporterService>().StartReporting();
            progress.OnNext(0.4f);
            Engine.RunFrames(2);
            var loading = Text("Canvas/LoadingScreen/Indicator/Label");
            progress.OnCompleted();
            // Half a second after completion the loading screen must be hidden, the second value
            // of the first assertion.
            Engine.RunFor(0.5f);
            // An emitted exception must become a notification that carries the exception's message
            // under a generic label.
            app.Main.Resolve<IExceptionNotificationEmitter>().EmitNotification(new IOException("Disk full"));
            Engine.RunFrames(2);
            var notified = (Text("Canvas/Notifications/Label"), Text("Canvas/Notifications/Message"));
            Click("Canvas/Notifications/Close");

            Assert.Equal(("40%", false), (loading, Shown("Canvas/LoadingScreen")));
            Assert.Equal(("Something went wrong", "Disk full"), notified);
            Assert.False(Shown("Canvas/Notifications/Message"));
        }

        /// <summary>
        /// True when the Button on the object at the path accepts clicks.
        /// </summary>
        private static bool Interactable(string path) => ScreenDump.Find(path).GetComponent<UnityEngine.UI.Button>().interactable;
    }
}
