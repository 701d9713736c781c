/*
 * Registers in the Zenject container the data loaders, the exporter, two authenticated remote
 * connections and the chain of legal page repositories. The local and fallback loaders read from
 * expanded paths taken from the environment configuration. Remote loaders are told apart by
 * identifier. The legal page repository layers style conversion, caching and offline support over
 * a remote repository.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Data;
    using Domain;
    using UnityEngine;

    // The loaders and exporters InstallBindings resolves by their IDs, the legal pages, the duration estimates' table.
    public sealed partial class MainInstaller
    {
        [SerializeField]
        private EstimatedDurationTimeTable _estimatedDurationTimeTable;

        private void BindInputOutput()
        {
            // Expanded once and given to both the local loader and the exporter.
            var local = Expand(_environmentConfiguration.GetLocalContentPath);
            var environments = _environmentConfiguration.GetEnvironments;
            Container.Bind<IDataLoader>().WithId(LocalID).FromInstance(new LocalDataLoader(local));
            Container.Bind<IDataLoader>().WithId(FallbackID)
                .FromInstance(new LocalDataLoader(Expand(_environmentConfiguration.GetFallbackContentPath)));
            Container.Bind<IDataExporter>().FromInstance(new LocalDataExporter(local));

            Container.Bind<IRemoteConnection>().To<AuthenticatedRemoteConnection>().AsSingle()
                .WithArguments(new RemoteConnection(new Uri(environments.GetEGBackendURL)));
            Container.Bind<IDataLoader>().WithId(RemoteID).To<RemoteDataLoader>().AsCached();

            // Applies only when a RemoteDataLoader resolved with ValRemoteID asks for a
            // connection, giving that loader the VAL address and the configured sample-sites
            // email.
            Container.Bind<IRemoteConnection>().To<ValAuthenticatedRemoteConnection>().AsCached()
                .WithArguments(new RemoteConnection(new Uri(environments.GetVALURL)),
                    _environmentConfiguration.GetSampleSitesConfiguration.userEmailId)
                .WhenInjectedIntoID<RemoteDataLoader>(ValRemoteID);
            Container.Bind<IDataLoader>().WithId(ValRemoteID).To<RemoteDataLoader>().AsCached();
        }

        private void BindLegalPageRepository()
        {
            // Builds the chain from the inside out: the remote loader feeds a DataRepository for
            // globals/legal_pages. StyleConvertingPageDataRepository wraps that repository, and
            // CachingRepository wraps it in turn with LegalPagesPath as the Online side.
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedIntoID<DataRepository<PageData>>(RemoteID);
            Container.Bind<DataRepository<PageData>>().WithId(RemoteID).AsCached().WithArguments("globals/legal_pages");
            Container.Bind<IRepository<PageData>>().To<DataRepository<PageData>>().FromResolve(RemoteID)
                .WhenInjectedInto<StyleConvertingPageDataRepository>();
            Container.Bind<IRepository<PageData>>().To<StyleConvertingPageDataRepository>()
                .WhenInjectedInto<CachingRepository<PageData>>();
            Container.Bind<IRepository<PageData>>().WithId("Online").To<CachingRepository<PageData>>()
                .WithArguments(LegalPagesPath).WhenInjectedInto<RepositoryWithOfflineSupport<PageData>>();
            // The Offline side reads LegalPagesPath through the local loader.
            // RepositoryWithOfflineSupport receives both the Online and Offline repositories, and
            // only LegalPageRepository receives that repository.
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedIntoID<DataRepository<PageData>>("Offline");
            Container.Bind<IRepository<PageData>>().WithId("Offline").To<DataRepository<PageData>>()
                .WithArguments(LegalPagesPath).WhenInjectedInto<RepositoryWithOfflineSupport<PageData>>();
            Container.Bind<IRepository<PageData>>().To<RepositoryWithOfflineSupport<PageData>>().AsSingle()
                .WhenInjectedInto<LegalPageRepository>();
            Container.Bind<IRepository<LegalPage>>().To<LegalPageRepository>().AsSingle();
        }
    }
}
