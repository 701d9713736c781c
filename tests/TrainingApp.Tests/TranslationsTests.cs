using System.IO;
using UnityEngine;
using Zallabex.Common.Localization;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The translations asset: a text missing in the selected language comes from the default one.</summary>
    [Collection("Engine")]
    public sealed class TranslationsTests
    {
        [Fact]
        public void ATextMissingInTheSelectedLanguageFallsBackToTheDefaultLanguage()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "Translations.json"), @"{ ""_defaultLanguage"": ""en"", ""_languages"": [
                { ""_key"": ""en"", ""_name"": ""English"", ""_translations"": [
                    { ""_key"": { ""_name"": ""title"" }, ""_value"": ""Training"" },
                    { ""_key"": { ""_name"": ""hint"" }, ""_value"": ""Tap the handle"" } ] },
                { ""_key"": ""de"", ""_name"": ""Deutsch"", ""_translations"": [
                    { ""_key"": { ""_name"": ""title"" }, ""_value"": ""Schulung"" } ] } ] }");
            var settings = Engine.SettingsFolder;
            Engine.Reset();
            Engine.SettingsFolder = folder;
            var translations = Resources.Load<Translations>("Translations");
            Engine.SettingsFolder = settings;

            translations.SelectLanguage("de");

            Assert.Equal(("Schulung", "Tap the handle"),
                         (translations.GetText(new TranslationKey("title")), translations.GetText(new TranslationKey("hint"))));
        }
    }
}
