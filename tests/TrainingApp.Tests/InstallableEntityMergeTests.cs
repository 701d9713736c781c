/*
 * Checks the composite service that merges server and installed workflows. The test class itself
 * serves as the application state provider (always Online), as a removal service that records the
 * keys it is given and as an update service that does nothing. A fresh container gets these
 * bindings, two repositories and a local repository. The composite service is instantiated from
 * it, and its merged list and the recorded removals are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp;
using Zallabex.TrainingApp.Data.Workflows;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zenject;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The listed entities: server and installed entries merged per key, at the newest version.</summary>
    public sealed class InstallableEntityMergeTests : IApplicationStateProvider, IContentRemovalService<InstallableWorkflow>,
        IContentUpdateService<InstallableWorkflow>
    {
        /// <summary>
        /// Keys handed to Remove, in the order the merge removed them.
        /// </summary>
        private readonly List<string> _removed = new List<string>();

        public ApplicationState Current => ApplicationState.Online;

        [Fact]
        public void ServerAndInstalledEntriesMergeToTheNewestAndUnassignedInstallsAreRemoved()
        {
            // Trace: w is 2.0 on the server and installed at 1.0, so it merges to ("2.0", "1.0").
            // x is only on the server, so nothing is installed. y is installed only, so it is
            // removed and left out of the list.
            var remote = new[] { Entry("w", "2.0", null), Entry("x", "1.0", null) };
            var local = new[] { Entry("w", "1.0", "1.0"), Entry("y", "1.0", "1.0") };
            var c = new DiContainer();
            // Two instances are bound to the same repository contract, the server entries first
            // and the installed ones second.
            c.BindInstance<IRepository<InstallableWorkflow>>(new Repository(remote));
            c.BindInstance<IRepository<InstallableWorkflow>>(new Repository(local));
            c.BindInstance<ILocalRepository<InstallableWorkflow>>(new Repository(local));
            c.BindInstance<IApplicationStateProvider>(this);
            c.BindInstance<IContentRemovalService<InstallableWorkflow>>(this);
            c.BindInstance<IContentUpdateService<InstallableWorkflow>>(this);
            // The factory binding applies only when it is injected into the composite service.
            c.Bind<ICompositeInstallableEntityFactory<InstallableWorkflow>>().To<CompositeInstallableWorkflowFactory>()
             .WhenInjectedInto<CompositeInstallableEntityService<InstallableWorkflow>>();

            // ToDictionary throws on a repeated key, so a workflow listed twice after the merge
            // fails the test.
            var entries = c.Instantiate<CompositeInstallableEntityService<InstallableWorkflow>>().GetAll().ToArray().Wait()
                           .ToDictionary(e => e.Key, e => (e.AvailableVersion.ToString(), e.InstalledVersion?.ToString()));

            Assert.Equal(new Dictionary<string, (string, string)> { ["w"] = ("2.0", "1.0"), ["x"] = ("1.0", null) }, entries);
            Assert.Equal(new[] { "y" }, _removed);
        }

        private static InstallableWorkflow Entry(string key, string available, string installed)
        {
            var text = new StaticImmediateText(key);
            var workflow = new Workflow(new Data(key), key, null, new DeviceConfiguration(), text, text, Observable.Empty<Texture>(),
                                        BusinessUnit.Default, new LicenseInformation());
            // Installed is null for an entry that is not installed; 1 and false are passed the
            // same way for every entry.
            var versions = new EntityVersions(Version.Parse(available), installed == null ? null : Version.Parse(installed), 1, false);
            return new InstallableWorkflow(workflow, versions, false, null);
        }

        public IObservable<Unit> Remove(InstallableWorkflow entity)
        {
            _removed.Add(entity.Key);
            // Completes right away with one Unit, so the merge can go on after each removal.
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> Update(InstallableWorkflow entity) => Observable.Return(Unit.Default);

        private sealed class Repository : IRepository<InstallableWorkflow>, ILocalRepository<InstallableWorkflow>
        {
            private readonly InstallableWorkflow[] _entries;

            /// <summary>
            /// Both local bindings wrap the same array, so they list the same installed entries.
            /// </summary>
            internal Repository(InstallableWorkflow[] entries) => _entries = entries;

            public IObservable<InstallableWorkflow> GetAll() => _entries.ToObservable();

            public IObservable<InstallableWorkflow> GetAllFromLocal() => _entries.ToObservable();
        }

        private sealed class Data : IContentData
        {
            /// <summary>
            /// Key and CacheID both take the workflow's key.
            /// </summary>
            internal Data(string key) => Key = CacheID = key;

            public string Key { get; }

            public string Thumbnail { get; set; }

            public string CacheType { get; set; }

            public string CacheID { get; }
        }
    }
}
