using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Against ContentServer: the server's translations and legal pages kept for offline use, what the app keeps between
    /// runs, feedback sent.
    /// </summary>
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

        [Fact]
        public void ScoresProgressTimesCompletionsAndFeedbackIdsAreKeptBetweenRunsAndFeedbackIsSent()
        {
            var b = _backend;
            AssessmentRepository Scores() => new AssessmentRepository(b.Local, b.Exporter, b.Session, "Assessment.json");
            WorkflowProgressRepository Progress() => new WorkflowProgressRepository(b.Local, b.Exporter, "progress.json");
            TimeTrackingRepository Times() => new TimeTrackingRepository(b.Local, b.Exporter, "TimeTracking.json");
            FeedbackRequestRepository FeedbackIds() => new FeedbackRequestRepository(b.Local, b.Exporter, "../feedback_ids.json");
            WorkflowCompletionService Completions() => new WorkflowCompletionService(new WorkflowCompletionRepository(b.Local), b.Exporter, b.Session, new Zallabex.TrainingApp.Domain.CurrentEntityService<WorkflowPhase>());
            Backend.Run(Scores().Store("wf", "p", "s", "s1", 3f));
            Backend.Run(Scores().Store("wf", "p", "s", "s2", 1f));
            Backend.Run(Progress().Store("wf", "p", new WorkflowProgress("s", "s2")));
            Backend.Run(Times().Store("wf", "p", 12.5f));
            Backend.Run(FeedbackIds().UpdateFeedbackIndex(Start.Demo, 2));
            var completions = Completions();
            completions.CurrentWorkflow = "wf";
            completions.CurrentPhase = "p";
            completions.UpdateCompletionState(true);
            completions.SubmitCompletionStates();
            new FeedbackSubmitService(new RemoteDataExporter(new RemoteConnection(new Uri(b.Url, "eg/"))), b.Session)
                .SubmitFeedback("Workflows", 5, new StaticImmediateText("Everything was clear."));

            completions = Completions();
            completions.LoadAllWorkflowCompletions();

            Assert.Equal(4f, Backend.Run(Scores().Retrieve("wf", "p")).Single());
            Assert.Equal("s2", Backend.Run(Progress().Retrieve("wf", "p")).Single().SubStep);
            Assert.Equal(12.5f, Backend.Run(Times().Retrieve("wf", "p")).Single());
            Assert.Equal(new[] { false, true }, new[] { 2, 3 }.Select(i => Backend.Run(FeedbackIds().HasOlderFeedbackIndex(Start.Demo, i)).Single()));
            Assert.Equal((true, false), (completions.IsWorkflowCompleted("wf"), completions.IsWorkflowPhaseCompleted("wf", "q")));
            var feedback = Path.Combine(b.Data, "eg", "feedback");
            Assert.True(Engine.RunUntil(() => File.Exists(feedback), 600));
            Assert.Contains("\"Rating\":5", File.ReadAllText(feedback));
        }
    }
}
