using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.CognitoIdentityProvider;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Host;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>
    /// The program started as the host starts it (the Splash scene, then Main with its MainInstaller), the settings' backend
    /// URLs pointed at the ContentServer of <see cref="Backend"/>, the sign-in stand-in's users a copy of the shipped ones;
    /// driven by the paths of the screen's objects, as the host's input is. Logged errors fail the test.
    /// </summary>
    internal sealed class App : IDisposable
    {
        private readonly Backend _backend;
        internal readonly StringWriter Log = new StringWriter();
        private readonly List<string> _errors = new List<string>();
        private readonly TextWriter _stderr = Console.Error;

        /// <summary>Started until it shows the login, or (with the demo user's session stored) the dashboard; licensed: on a copy whose licences run;
        /// offline: without the sign-in service and the backend (as the host's --offline).</summary>
        internal App(bool signedIn = false, bool licensed = false, bool offline = false)
        {
            _backend = new Backend();
            if (licensed) _backend.License();
            // The settings are copied to a temporary folder, so rewriting Environments.json leaves
            // the shipped settings unchanged.
            var settings = Directory.CreateTempSubdirectory("settings").FullName;
            foreach (var file in Directory.GetFiles(Engine.SettingsFolder)) File.Copy(file, Path.Combine(settings, Path.GetFileName(file)));
            // All three backend URLs point at the one ContentServer, told apart by their eg/, val/
            // and tt/ prefixes.
            File.WriteAllText(Path.Combine(settings, "Environments.json"),
                $"{{ \"_EGBackendURL\": \"{_backend.Url}eg/\", \"_VALBackendURL\": \"{_backend.Url}val/\", \"_technicianTrainingContentUri\": \"{_backend.Url}tt/\" }}");
            Engine.SettingsFolder = settings;
            // The session is stored before the first scene loads, so the program starts at the
            // dashboard.
            if (signedIn) Start.Await(Start.Provider().LogIn(Start.Demo, Start.DemoPassword));
            AmazonCognitoIdentityProviderClient.Offline = offline;
            if (offline) _backend.Dispose();
            // Console errors go to Log until Dispose restores the earlier writer.
            Console.SetError(Log);
            Application.logMessageReceived += OnLog;
            SceneManager.LoadScene(HostSetup.FirstScene);
            // Wait until either the login or the dashboard shows, then half a second more for it
            // to settle.
            Assert.True(Engine.RunUntil(() => Shown("Canvas/Login") || Shown("Canvas/Dashboard")));
            Engine.RunFor(0.5f);
        }

        internal Backend Backend => _backend;

        /// <summary>
        /// Main must hold exactly one root with a SceneContext; `c =&gt; c` relies on Unity's null
        /// test for components.
        /// </summary>
        internal DiContainer Main => SceneManager.GetSceneByName("Main").GetRootGameObjects().Select(r => r.GetComponent<SceneContext>()).Single(c => c).Container;

        /// <summary>Whether the object at the path (as the host's screen names it) is active.</summary>
        internal static bool Shown(string path) => ScreenDump.Find(path) != null;

        /// <summary>The text the label at the path shows (null if it is not shown).</summary>
        internal static string Text(string path)
        {
            var label = ScreenDump.Find(path);
            // A TMP label is tried first, then a legacy UI Text.
            return label == null ? null : label.GetComponent<TMP_Text>()?.text ?? label.GetComponent<UnityEngine.UI.Text>()?.text;
        }

        /// <summary>A tap on the object at the path, then time for what it started.</summary>
        internal static void Click(string path, float seconds = 1f)
        {
            // A path that finds nothing throws ArgumentException naming the path, so the failure
            // message shows which path was missing.
            Assert.True(PointerInput.Click(ScreenDump.Find(path) ?? throw new ArgumentException(path)), path);
            Engine.RunFor(seconds);
        }

        internal static void Type(string path, string text)
        {
            Assert.True(PointerInput.Type(ScreenDump.Find(path) ?? throw new ArgumentException(path), text), path);
            Engine.RunFrames(2);
        }

        /// <summary>Logs in on the login view: the user name (unless it is locked), the password (and its repeat), the terms of use accepted.</summary>
        internal static void LogIn(string user, string password, string repeat = null)
        {
            // A locked user name field is left as it is.
            if (ScreenDump.Find("Canvas/Login/UsernameField").GetComponentInChildren<UnityEngine.UI.InputField>().IsInteractable())
                Type("Canvas/Login/UsernameField", user);
            Type("Canvas/Login/PasswordField", password);
            if (repeat != null) Type("Canvas/Login/PasswordRepeatField", repeat);
            // The toggle is clicked only while it is off, since a click would otherwise uncheck
            // it.
            if (!ScreenDump.Find("Canvas/Login/TermsOfUse").GetComponent<UnityEngine.UI.Toggle>().isOn) Click("Canvas/Login/TermsOfUse", 0.1f);
            Click("Canvas/Login/LogIn", 2f);
        }

        public void Dispose()
        {
            // Global state is restored before the assert, so a failing test leaves no handler,
            // writer or offline flag behind.
            Application.logMessageReceived -= OnLog;
            Console.SetError(_stderr);
            AmazonCognitoIdentityProviderClient.Offline = false;
            _backend.Dispose();
            Assert.Empty(_errors);
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message + stackTrace);
        }
    }
}
