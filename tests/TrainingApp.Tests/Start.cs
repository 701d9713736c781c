using System;
using System.IO;
using UniRx;
using UnityEngine;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Host;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The host's setup in a work folder of the test's own, the shipped users, and the sessions as the installer joins them.</summary>
    internal static class Start
    {
        internal const string Demo = "demo@zallabex.example", DemoPassword = "Demo-Pass1";
        internal const string NewUser = "new@zallabex.example", NewUserPassword = "Temp-Pass1";

        // A fresh engine set up as the host sets it up.
        internal static void Configure()
        {
            Engine.Reset();
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "host", "cognito-users.json"))) root = root.Parent;
            // A new temporary work folder on each call, so stored sessions never carry over
            // between tests.
            HostSetup.Configure(root.FullName, Directory.CreateTempSubdirectory().FullName);
        }

        // The session provider of a new AuthenticationInstaller, as the Splash scene's context installs it.
        internal static ISessionProvider Provider()
        {
            var container = new DiContainer();
            var installer = new GameObject("AuthenticationInstaller").AddComponent<AuthenticationInstaller>();
            // Serialized fields are filled before injection and InstallBindings, as the scene
            // would have them.
            Engine.FillSerializedFields(installer.gameObject);
            container.Inject(installer);
            installer.InstallBindings();
            return container.Resolve<ISessionProvider>();
        }

        // The last session the call gives, run on the player loop until it completes (and the stored values are written).
        internal static IUserSession Await(IObservable<IUserSession> call)
        {
            IUserSession last = null;
            var done = false;
            // An error also ends the wait. The result is then the last session before it, or null
            // if none came.
            using (call.Subscribe(session => last = session, _ => done = true, () => done = true))
            {
                Assert.True(Engine.RunUntil(() => done, 600));
            }

            Engine.RunFrame();
            return last;
        }
    }
}
