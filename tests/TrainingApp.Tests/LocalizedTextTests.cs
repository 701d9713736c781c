/*
 * Builds small UI trees on the engine and checks that localized text components show the default
 * language and change after a language switch, and that a localized link opens the address for the
 * current language. Each test starts a fresh root with Ui.Start and adds components to it. It sets
 * private fields by name through Ui.Get and Ui.Set. Only then does it wake the root, so the
 * components start with their keys already in place.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zallabex.Common.Localization;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Job 34: the localized text components show the current language and follow a switch.</summary>
    [Collection("Engine")]
    public sealed class LocalizedTextTests
    {
        [Fact]
        public void LocalizedTextsFollowTheLanguageTheSelectorChooses()
        {
            var root = Ui.Start();
            var text = Ui.Add<LocalizedText>(root, "Title", typeof(TextMeshProTextAdapter));
            // The key is written into the translation reference's private field by name, before
            // Ui.Wake, so the component already has it when it starts up.
            Ui.Set(Ui.Get<TranslationReference>(text, "_translation"), "_key", JsonUtility.FromJson<TranslationKeyDefinition>(@"{ ""_name"": ""title"" }"));
            var immediate = Ui.Add<ImmediateLocalizedText>(root, "Caption", typeof(TextMeshProTextAdapter));
            immediate.ResetTranslations(Ui.Text("Start", "Beginnen"));
            var selector = Ui.Add<LanguageSelector>(root, "German");
            selector.SetKey("de");
            Ui.Wake(root);
            // Captured before the switch, so the first assertion checks the texts of the language
            // shown at start-up.
            var english = (text.GetComponent<TMP_Text>().text, immediate.GetComponent<TMP_Text>().text);

            selector.SelectLanguage();
            // One frame gives the components time to react to the selection before their texts are
            // read.
            Engine.RunFrame();

            Assert.Equal(("Training", "Start"), english);
            Assert.Equal(("Schulung", "Beginnen"), (text.GetComponent<TMP_Text>().text, immediate.GetComponent<TMP_Text>().text));
        }

        [Fact]
        public void AnExternalLinkOpensTheAddressOfTheCurrentLanguage()
        {
            var root = Ui.Start();
            var link = Ui.Add<LocalizedExternalLink>(root, "Manual");
            Ui.Set(Ui.Get<TranslationReference>(link, "_translation"), "_key", JsonUtility.FromJson<TranslationKeyDefinition>(@"{ ""_name"": ""manual"" }"));
            Ui.Wake(root);
            var opened = new List<string>();
            Application.LogCallback log = (message, _, _) => opened.Add(message);
            Application.logMessageReceived += log;

            link.OpenLink();
            // The language is switched on the link's own translations object, not through a
            // selector, and a frame runs before the second open.
            Ui.Get<Translations>(Ui.Get<TranslationReference>(link, "_translation"), "_translations").SelectLanguage("de");
            Engine.RunFrame();
            link.OpenLink();
            Application.logMessageReceived -= log;

            Assert.Equal(new[] { "Application.OpenURL: https://example.com/en/manual", "Application.OpenURL: https://example.com/de/manual" }, opened);
        }
    }
}
