/*
 * Tests the app's data layer against a Backend with its content server running. The first test
 * fills local files through online repositories that cache what they load, stops the server, and
 * then reads the same files through the local loader alone. The second test stores a score for the
 * signed-in session, logs out, and reads the score again.
 */
using System;
using System.Linq;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Against ContentServer: the server's translations and legal pages kept for offline use; an assessment's points kept for
    /// the user who scored them.</summary>
    [Collection("Engine")]
    public sealed class AppDataTests : IDisposable
    {
        /// <summary>
        /// The English text of this key shows that the server's translations have been applied.
        /// </summary>
        private static readonly TranslationKey Downloading = new TranslationKey("techniciantraining/downloading");
        private readonly Backend _backend = new Backend();

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void TheServersTranslationsAndLegalPagesAreKeptForOfflineUse()
        {
            var b = _backend;
            var translations = Resources.Load<Translations>("Translations");
            // From the inside out: remote data under "globals/translations", keys converted, the
            // result written to "translations.json" through the exporter, and the replay reset by
            // the session.
            var online = new ReplayRepository<TranslationEntryRemoteData>(new CachingRepository<TranslationEntryRemoteData>(
                new KeyConvertingTranslationDataRepository(new DataRepository<TranslationEntryRemoteData>(b.Remote, "globals/translations", null)),
                b.Exporter, "translations.json"), new UserSessionResetTrigger(b.Session));
            new RuntimeTranslations(translations, online, b.Session);
            // Up to 600 is passed as the bound on RunUntil for the online load.
            Assert.True(Engine.RunUntil(() => translations.GetText(Downloading) == "Downloading technician training…", 600));
            Backend.Run(new LegalPageRepository(new CachingRepository<PageData>(new StyleConvertingPageDataRepository(
                new DataRepository<PageData>(b.Remote, "globals/legal_pages", null)), b.Exporter, "../legal_pages.json")).GetAll());
            // Stopping the server here means the reads below can only come from the files the
            // caching repositories wrote.
            b.Dispose();
            // The translations are reset with no languages before loading again, so the later text
            // check depends on the local file.
            translations.ResetTranslations(new ILanguage[0]);

            // The same relative paths are used as in the caching step: "translations.json", and
            // "../legal_pages.json" one folder above the content folder.
            new RuntimeTranslations(translations, new DataRepository<TranslationEntryRemoteData>(b.Local, "translations.json", null), b.Session);
            var pages = Backend.Run(new LegalPageRepository(new DataRepository<PageData>(b.Local, "../legal_pages.json", null)).GetAll());

            Assert.True(Engine.RunUntil(() => translations.GetText(Downloading) == "Downloading technician training…", 10));
            Assert.Equal(new[] { "terms of use", "data consent" }, pages.Select(p => p.Key));
            Assert.StartsWith("<Style=\"h1\">Nutzungsbedingungen</Style>", pages[0].Content.GetText("de"));
        }

        // Job 20's previous score: the points stored for the signed-in user are not read once the session is another's.
        [Fact]
        public void AnAssessmentsPointsAreReadOnlyForTheUserWhoScoredThem()
        {
            var b = _backend;
            // The first use of b.Session logs in the demo user; the score is stored under that
            // session.
            var repository = new AssessmentRepository(b.Local, b.Exporter, b.Session, "Assessment.json");
            Backend.Run(repository.Store("workflow", "phase", "step", "sub-step", 3f));
            var own = Backend.Run(repository.Retrieve("workflow", "phase"));
            // After logout the same call returns no points, although the file still holds the
            // stored 3.
            b.Session.LogOut();

            Assert.Equal(new[] { 3f }, own);
            Assert.Empty(Backend.Run(repository.Retrieve("workflow", "phase")));
        }
    }
}
