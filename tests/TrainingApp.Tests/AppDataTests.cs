using System;
using System.Linq;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Data;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Against ContentServer: the server's translations and legal pages kept for offline use.</summary>
    [Collection("Engine")]
    public sealed class AppDataTests : IDisposable
    {
        private static readonly TranslationKey Downloading = new TranslationKey("techniciantraining/downloading");
        private readonly Backend _backend = new Backend();

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void TheServersTranslationsAndLegalPagesAreKeptForOfflineUse()
        {
            var b = _backend;
            var translations = Resources.Load<Translations>("Translations");
            var online = new ReplayRepository<TranslationEntryRemoteData>(new CachingRepository<TranslationEntryRemoteData>(
                new KeyConvertingTranslationDataRepository(new DataRepository<TranslationEntryRemoteData>(b.Remote, "globals/translations", null)),
                b.Exporter, "translations.json"), new UserSessionResetTrigger(b.Session));
            new RuntimeTranslations(translations, online, b.Session);
            Assert.True(Engine.RunUntil(() => translations.GetText(Downloading) == "Downloading technician training…", 600));
            Backend.Run(new LegalPageRepository(new CachingRepository<PageData>(new StyleConvertingPageDataRepository(
                new DataRepository<PageData>(b.Remote, "globals/legal_pages", null)), b.Exporter, "../legal_pages.json")).GetAll());
            b.Dispose();
            translations.ResetTranslations(new ILanguage[0]);

            new RuntimeTranslations(translations, new DataRepository<TranslationEntryRemoteData>(b.Local, "translations.json", null), b.Session);
            var pages = Backend.Run(new LegalPageRepository(new DataRepository<PageData>(b.Local, "../legal_pages.json", null)).GetAll());

            Assert.True(Engine.RunUntil(() => translations.GetText(Downloading) == "Downloading technician training…", 10));
            Assert.Equal(new[] { "terms of use", "data consent" }, pages.Select(p => p.Key));
            Assert.StartsWith("<Style=\"h1\">Nutzungsbedingungen</Style>", pages[0].Content.GetText("de"));
        }
    }
}
