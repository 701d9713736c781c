using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Workflows against ContentServer: the catalogue, download and removal, the installed workflow read back.</summary>
    [Collection("Engine")]
    public sealed class WorkflowDataTests : IDisposable
    {
        private readonly Backend _backend = new Backend();
        private readonly Catalogue<WorkflowData, WorkflowVersionData, Workflow, WorkflowVersion, InstallableWorkflow> _workflows;
        private readonly InstallableWorkflowPathResolver _paths = new InstallableWorkflowPathResolver();

        public WorkflowDataTests()
        {
            var b = _backend;
            _workflows = new Catalogue<WorkflowData, WorkflowVersionData, Workflow, WorkflowVersion, InstallableWorkflow>(
                b, b.Remote, "workflows", "workflows.json", new WorkflowFactory(), new RemoteWorkflowThumbnailPathResolver(),
                new LocalWorkflowThumbnailPathResolver(), new RemoteWorkflowVersionRepository(b.Remote, new Version(1, 0, 0), new WorkflowRemoteLoaderRelativePathProcessor()),
                new WorkflowVersionFactory(), new InstallableWorkflowFactory(), new CompositeInstallableWorkflowFactory(), _paths,
                new WorkflowVersionDownloadPathResolver(), null, new WorkflowOverviewDownloadService(),
                new WorkflowAssetsDownloadService(new EntityAssetDownloadService<WorkflowData, WorkflowVersionData>(new CurrentAssetPlatformFilter())),
                new WorkflowAxesDownloadService(), new WorkflowPhasesDownloadService(new TimeConvertingDataLoader(b.Remote)),
                new EntityThumbnailDownloadService<WorkflowData, WorkflowVersionData>());
        }

        public void Dispose() => _backend.Dispose();

        [Fact]
        public void WorkflowsAreListedDownloadedAndRemoved()
        {
            Assert.Equal(new[] { "ceiling-basics (1.2.0)", "positioning (1.0.0)" }, List());

            var progress = Backend.Run(_workflows.Installation.Install(Installed("positioning")));

            Assert.Equal(1f, progress.Last().Progress);
            Assert.Equal(new[] { "ceiling-basics (1.2.0)", "positioning 1.0.0 (1.0.0)" }, List());
            var folder = Path.Combine(_backend.Content, "workflows", "positioning", "1.0.0");
            Assert.Equal(new[] { "assets", "assets.json", "axes.json", "c-arm.json", "overview.json", "phases.json", "preparation.json", "workflow1.png" },
                         Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(4, Directory.GetFiles(Path.Combine(folder, "assets")).Length);
            Assert.Equal("BiplaneSimulation", Installed("positioning").SimulationScene);

            Backend.Run(_workflows.Removal.Remove(Installed("positioning")));

            Assert.Equal(new[] { "ceiling-basics (1.2.0)", "positioning (1.0.0)" }, List());
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void AnInstalledWorkflowReadsBackItsPhasesStepsAssetsAndOverview()
        {
            Backend.Run(_workflows.Installation.Install(Installed("positioning")));
            var workflow = Installed("positioning");
            var glyphs = ScriptableObject.CreateInstance<WorkflowHotspotGlyphRepository>();
            foreach (var field in new[] { "_arrow", "_spot", "_pointer" })
                typeof(WorkflowHotspotGlyphRepository).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(glyphs, Resources.Load<Sprite>(field));
            var steps = new WorkflowStepRepository(_backend.Local, glyphs);

            var phases = Backend.Run(new WorkflowPhaseRepository(_backend.Local, _paths).GetAll(workflow));
            var preparation = Backend.Run(steps.GetAll(phases[0])).SelectMany(s => s.SubSteps).ToArray();
            var arm = Backend.Run(steps.GetAll(phases[1])).Single().SubSteps.ToArray();
            var assessed = Backend.Run(new FilteringStepRepository(steps, new AssessmentSubStepFilter()).GetAll(phases[1])).Single().SubSteps;
            var overview = Backend.Run(new WorkflowOverviewRepository(_backend.Local, _paths).GetOverviewPages(workflow));

            Assert.Equal(new[] { ("preparation", "Vorbereitung"), ("c-arm", "C-Bogen") }, phases.Select(p => (p.Key, p.Title.GetText("de"))));
            var image = Assert.IsType<WorkflowImageAsset>(preparation[0].Assets.First());
            Assert.Equal(new[] { typeof(WorkflowHotspotIcon), typeof(WorkflowHotspotFrame) }, image.Hotspots.Select(h => h.GetType()));
            Assert.IsType<WorkflowInstructionsAsset>(preparation[0].Assets.Last());
            var video = Assert.IsType<WorkflowVideoAsset>(preparation[1].Assets.Single());
            Assert.True(File.Exists(video.Path));
            Assert.Equal(TimeSpan.FromSeconds(4.5), video.To);
            Assert.Equal(0.625f, arm[1].SimulationSetup.GetDevice("floor").GetAxisOverride("floor-rotation").TargetPosition);
            Assert.Equal(new[] { "rotate-45" }, assessed.Select(s => s.Key));
            Assert.Equal(2, overview.Length);
        }

        private string[] List() => Backend.Run(_workflows.Entities.GetAll()).Select(e => e.ToString()).OrderBy(e => e).ToArray();

        private InstallableWorkflow Installed(string key) => Backend.Run(_workflows.Entities.GetAll()).Single(e => e.Key == key);
    }
}
