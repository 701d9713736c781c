using UnityEngine;
using UnityEngine.UI;
using Zallabex.ALRAREL;
using Zallabex.ALRAREL.Components;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The regular login's states on a login view, joined as MainInstaller joins them.</summary>
    [Collection("Engine")]
    public class LoginStatesTests
    {
        private sealed class Shown : INotificationsDisplay
        {
            public void Display(Notification notification)
            {
            }
        }

        [Fact]
        public void TheLoginButtonWaitsForTheTermsAndAWrongPasswordLeadsBackToTheCredentials()
        {
            Start.Configure();
            var root = new GameObject("Root");
            root.SetActive(false);
            var view = Ui.Add<LoginView>(root.transform, "LoginView");
            Engine.FillSerializedFields(view.gameObject, 6);
            Ui.Wake(root.transform);
            view.Show();
            Engine.RunFrame();
            var container = new DiContainer();
            container.BindInstance(Start.Provider());
            container.Bind<ILoginView>().FromInstance(view);
            container.Bind<IPersistentUserStorage>().FromInstance(new PersistentUserStorage());
            container.Bind<INotificationsDisplay>().FromInstance(new Shown());
            container.Bind<ResultNotificationsBase<LoginResult>>().FromInstance(ScriptableObject.CreateInstance<LoginResultNotifications>());
            container.Bind<NotificationEmitter<LoginResult>>().AsSingle();
            container.Bind<AuthenticateWithCredentialsState>().AsSingle();
            container.Bind<EnterUsernameAndPasswordState>().AsSingle();
            var login = container.Instantiate<RegularLoginState>();
            bool Run(System.Func<bool> until) => Engine.RunUntil(() => { login.Update(0.1f); return until(); }, 600);
            login.Enter();
            login.Update(0.1f);
            var password = Ui.Get<TextInputField>(view, "_passwordField");
            var button = Ui.Get<Button>(view, "_loginButton");

            Ui.Get<TextInputField>(view, "_usernameField").Value = Start.Demo;
            password.Value = "wrong";
            var withoutTerms = button.interactable;
            Ui.Get<Toggle>(view, "termsOfUseToggle").isOn = true;
            var withTerms = button.interactable;
            button.onClick.Invoke();
            Assert.True(Run(() => !button.interactable));
            Assert.True(Run(() => button.interactable));
            var afterWrongPassword = login.Completed;
            password.Value = Start.DemoPassword;
            button.onClick.Invoke();

            Assert.True(Run(() => login.Completed));
            Assert.Equal((false, true, false), (withoutTerms, withTerms, afterWrongPassword));
            Assert.Equal(AuthenticationState.Authenticated, login.UserSession.Authenticated);
        }
    }
}
