using System;
using UnityEngine;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;

namespace TrainingApp.Tests
{
    /// <summary>
    /// One kind of installable entity joined as MainInstaller's BindEntityRepositories joins it: the server's list and
    /// the installed list merged, downloads with their fragments into the local content, removal and update.
    /// </summary>
    internal sealed class Catalogue<TData, TVersionData, TEntity, TVersion, TInstallable> : IUserResponseRequestService<ContentRemovalRequest, ConfirmationOption>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
        where TEntity : class, IContentEntity
        where TVersion : EntityVersionBase<TEntity>
        where TInstallable : InstallableEntityBase<TEntity>
    {
        internal readonly CompositeInstallableEntityService<TInstallable> Entities;
        internal readonly EntityInstallationService<TInstallable> Installation;
        internal readonly IContentRemovalService<TInstallable> Removal;
        internal readonly IEntityVersionResolver<TEntity, ContentWithVersion<TData, TVersionData>> Versions;
        internal ConfirmationOption Answer = ConfirmationOption.Confirm;

        internal Catalogue(Backend backend, IDataLoader remote, string remotePath, string localPath, IContentEntityFactory<TData, TEntity> factory,
                           IEntityPathResolver<TData> remoteThumbnail, IEntityPathResolver<TData> localThumbnail,
                           ISubRepository<TData, TVersionData> remoteVersions, IEntityVersionFactory<TEntity, TVersionData, TVersion> versionFactory,
                           IInstallableEntityFactory<TEntity, TVersion, TInstallable> installableFactory,
                           ICompositeInstallableEntityFactory<TInstallable> compositeFactory, IEntityPathResolver<TInstallable> paths,
                           IDownloadPathResolver<TData, TVersionData> downloadPaths, IRelativePathProcessor processor,
                           params IFragmentDownloadService<ContentWithVersion<TData, TVersionData>>[] fragments)
        {
            var local = backend.Local;
            EntityWithThumbnailsRepository<TData> Data(IDataLoader loader, string path, IEntityPathResolver<TData> thumbnails) =>
                new EntityWithThumbnailsRepository<TData>(new DataRepository<TData>(loader, path, processor),
                                                          new ThumbnailRepository<TData>(loader, thumbnails));
            var remoteData = new ContentEntityRepository<TData, TEntity>(Data(remote, remotePath, remoteThumbnail), factory);
            var localList = Data(local, localPath, localThumbnail);
            var localData = new ContentEntityRepository<TData, TEntity>(localList, factory);
            var installed = new LocalEntityDataVersionRepository<TData, TVersionData>(local, backend.Exporter, remotePath + "/");
            var remoteVersion = new RemoteEntityVersionRepository<TData, TVersionData, TEntity, TVersion>(remoteVersions, remoteData, versionFactory);
            Versions = remoteVersion;
            var localVersions = new LocalEntityVersionRepository<TData, TVersionData, TEntity, TVersion>(installed, localData, versionFactory);
            var remoteEntities = new RepositoryEntityService<TEntity, TVersion, TInstallable>(SourceLocationType.Remote, remoteData, remoteVersion, installableFactory);
            var localEntities = new RepositoryEntityService<TEntity, TVersion, TInstallable>(SourceLocationType.Local, localData, localVersions, installableFactory);
            var listStorage = new ContentEntityStorage<TData>(localList, backend.Exporter, localPath, processor);
            var storage = new EntityAndVersionStorage<TData, TVersionData>(listStorage, installed);
            var removal = new EntityRemovalService<TData, TVersionData, TEntity, TInstallable>(
                new CrowbarContentRemovalService<TInstallable>(local, paths), localData, storage);
            Removal = new InteractiveContentRemovalService<TInstallable>(removal, this);
            Entities = new CompositeInstallableEntityService<TInstallable>(localEntities, new IRepository<TInstallable>[] { remoteEntities, localEntities },
                backend.State, removal, compositeFactory, new EntityUpdateService<TEntity, TData, TInstallable>(remoteData, listStorage));
            var download = new EntityDownloadService<TData, TVersionData, TEntity, TInstallable>(backend.Driver(remote), remoteVersion, downloadPaths,
                                                                                               fragments, storage, removal);
            Installation = new EntityInstallationService<TInstallable>(Entities, new DownloadServiceWithErrorHandling<TInstallable>(
                new LocalizedDownloadService<TInstallable>(download, ScriptableObject.CreateInstance<Translations>()), backend), null);
        }

        public IObservable<ConfirmationOption> RequestResponse(ContentRemovalRequest request) => UniRx.Observable.Return(Answer);
    }
}
