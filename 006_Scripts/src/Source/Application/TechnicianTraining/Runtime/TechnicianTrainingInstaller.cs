/*
 * Wires the technician training shell into Zenject: a process service, the selection and selected
 * states, the selection view and presenter, and a download chain for the remote installer and its
 * version file. The bindings tagged with the TTID id form a separate pipeline, so the
 * DownloadDriver handed to the download service pulls through its own loader, authenticated
 * connection and plain connection to the content URI, apart from untagged loaders or connections.
 * The update service reads its version data through the loader bound under the id "Local" instead.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Common.Configuration;
    using Data;
    using Domain;
    using Domain.Workflows;
    using Sirenix.OdinInspector;
    using TrainingApp.Utilities;
    using UI.TechnicianTraining;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Installs all dependencies for Technician Training navigation shell.
    /// </summary>
    public sealed class  TechnicianTrainingInstaller : MonoInstaller
    {
        /// <summary>
        /// Setup for the environment configuration.
        /// </summary>
        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The setup for the environment configuration.")]
        // ReSharper disable once NotNullMemberIsNotInitialized. Set via Unity inspector.
        private EnvironmentConfiguration _environmentConfiguration;

        /// <summary>
        /// Passed only to the selection presenter; the @ prefix keeps the backslash in this
        /// relative path literal.
        /// </summary>
        internal readonly string technicianTrainingExecutablePath =
            @"Technician Training\Technician Training.exe";

        /// <summary>
        /// Relative paths under the content URI that the download service receives: the installer
        /// package and the version info file.
        /// </summary>
        internal readonly string TechnicianTrainingRelativePath = "ttapp/TechTraining.msi";
        internal readonly string LatestVersionFilePath = "ttapp/VersionInfo.json";
        /// <summary>
        /// Directory passed to the update service; it is the folder that holds both paths above.
        /// </summary>
        internal readonly string VersionFileDirectory = "ttapp/";


        /// <summary>
        /// nameof yields the string "TTID", which serves as the binding id for this installer's
        /// remote pipeline.
        /// </summary>
        private const string TTID = nameof(TTID);

        /// <summary>
        /// Evaluated on each access, so _environmentConfiguration must be assigned in the inspector
        /// before InstallBindings runs, or the access during binding throws.
        /// </summary>
        private Uri _technicianTrainingContentUri => _environmentConfiguration.GetEnvironments.GetTechnicianTrainingContentURL;
            
        // ReSharper disable once MethodTooLong. Single table. Not dependent on each other.
        /// <inheritdoc />
        public override void InstallBindings()
        {
            Container.Bind<IProcessService>()
                .To<ProcessService>()
                .AsSingle();

            Container.Bind<TechnicianTrainingSelectionState>().AsSingle();
            Container.Bind<TechnicianTrainingSelectedState>().AsSingle();

            Container.Bind<ITechnicianTrainingSelectionView>()
                .To<TechnicianTrainingSelectionView>()
                .FromComponentsInHierarchy()
                .AsSingle();
            Container.Bind<TechnicianTrainingSelectionPresenter>().AsSingle();
            // The condition limits this plain string to the presenter, so other string injections
            // in the container don't receive the executable path.
            Container.BindInstance(technicianTrainingExecutablePath)
                .WhenInjectedInto<TechnicianTrainingSelectionPresenter>();

            // parent remote connection and loader dependencies

            Container.Bind<IDataLoader>().WithId(TTID).To<RemoteDataLoader>().AsCached();
            Container.Bind<IDataExporter>().WithId(TTID).To<RemoteDataExporter>().AsCached();

            // Innermost link of the chain: a plain connection built with the content URI, given
            // only to the TTID authenticated connection.
            Container.Bind<IRemoteConnection>()
                .To<RemoteConnection>()
                .WithArguments(_technicianTrainingContentUri)
                .WhenInjectedIntoID<AuthenticatedRemoteConnection>(TTID);

            Container.Bind<DownloadDriver>()
                .WithId(TTID)
                .AsCached();

            Container.Bind<AuthenticatedRemoteConnection>()
                .WithId(TTID)
                .AsCached();
            
            Container.Bind<IRemoteConnection>()
                .To<AuthenticatedRemoteConnection>()
                .FromResolve(TTID)
                .WhenInjectedIntoID<IDataLoader>(TTID);

            Container.Bind<IDataLoader>()
                .FromResolve(TTID)
                .WhenInjectedIntoID<DownloadDriver>(TTID);

            // The TTID driver gets NoProgress.Instance as its progress sink.
            Container.Bind<IProgress<float>>()
                .FromInstance(NoProgress.Instance)
                .WhenInjectedIntoID<DownloadDriver>(TTID);

            Container.Bind<DownloadDriver>()
                .FromResolve(TTID)
                .WhenInjectedInto<ITechnicianTrainingDownloadService>();


            Container.Bind<ITechnicianTrainingDownloadService>()
                .To<TechnicianTrainingDownloadService>()
                .AsSingle()
                .WithArguments(TechnicianTrainingRelativePath, LatestVersionFilePath);


            // The update service reads version data through the loader bound under "Local", not
            // through the TTID remote loader.
            Container.Bind<IDataLoader>()
                .FromResolve("Local")
                .WhenInjectedInto<TechnicianTrainingUpdateService>();

            Container.Bind<ITechnicianTrainingUpdateService>()
                .To<TechnicianTrainingUpdateService>()
                .AsSingle()
                .WithArguments(VersionFileDirectory);
        }
    }
}
