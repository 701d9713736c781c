/*
 * Registers in Zenject the bindings that let one content type be read from remote, local and
 * fallback sources and then installed, removed, downloaded and updated. BindEntityRepositories
 * builds one stack of repositories per source ID, running from data loader to raw data,
 * thumbnails, entities, versions and installable entities. It then joins the sources in a
 * composite service, which is what other consumers receive by default. Expand turns path templates
 * into device paths. The bindings depend on the LocalID and FallbackID keys and on the
 * _fallbackProducts flag, which is read while installing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Text;
using Zallabex.Common;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using Zallabex.TrainingApp.UI.Workflows;

namespace Zallabex.TrainingApp
{
  public sealed partial class MainInstaller : MonoInstaller
  {
    /// <summary>
    /// Yields one new UserResponseRequestService for each closed pairing: removal and installation
    /// requests with confirmation options, and phase continuation with workflow progress options.
    /// Because this is an iterator, nothing is constructed until the result is enumerated.
    /// </summary>
    [ItemNotNull]
    [UsedImplicitly]
    private static IEnumerable AotWorkaround()
    {
      yield return new UserResponseRequestService<ContentRemovalRequest, ConfirmationOption>();
      yield return new UserResponseRequestService<EntityInstallationRequest, ConfirmationOption>();
      yield return new UserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption>();
    }

    /// <summary>
    /// Replaces the persistent-data token first and the streaming-assets token second, so
    /// "&lt;persistent key&gt;/models" becomes Application.persistentDataPath + "/models". Text
    /// without either token is returned unchanged.
    /// </summary>
    [NotNull]
    private static string Expand([NotNull] string path)
    {
      return path.Replace(PersistentDataKey, Application.persistentDataPath).Replace(StreamingDataKey, Application.streamingAssetsPath);
    }

    /// <summary>
    /// Binds one content type under three source IDs: the caller's remoteID, plus LocalID and
    /// FallbackID. TData and TVersionData are the raw records, TEntity and TVersion the domain
    /// entity and its versions, and TInstallableEntity the object the UI installs. Within each
    /// source, every layer gets the layer below it from the same ID through FromResolve.
    /// </summary>
    private void BindEntityRepositories<TData,TVersionData,TEntity,TVersion,TInstallableEntity>([NotNull]string relativeRemotePath,[NotNull]string relativeLocalPath,[NotNull]string remoteID)  
      where TData : class, IContentData 
      where TVersionData : class, IVersionData 
      where TEntity:class,IContentEntity
      where TVersion:EntityVersionBase<TEntity>
      where TInstallableEntity : InstallableEntityBase<TEntity>
    {
      // Each DataRepository<TData> gets the IDataLoader bound under the same ID, and every
      // condition here pairs that ID with WhenInjectedIntoID.
      Container.Bind<IDataLoader>().FromResolve(remoteID).WhenInjectedIntoID<DataRepository<TData>>(remoteID);
      Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedIntoID<DataRepository<TData>>(LocalID);
      Container.Bind<IDataLoader>().FromResolve(FallbackID).WhenInjectedIntoID<DataRepository<TData>>(FallbackID);
      // AsSingle makes this storage shared by everything in the container that asks for it for
      // this TData/TVersionData pair.
      Container.Bind<EntityAndVersionStorage<TData, TVersionData>>().AsSingle();
      Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedIntoID<LocalEntityDataVersionRepository<TData, TVersionData>>(LocalID);
      // The local version repository is built from the remote path with a trailing slash added,
      // not from the local path. It is then reused below as both IEntityVersionStorage and, for
      // LocalEntityVersionRepository only, as ISubRepository.
      Container.Bind<LocalEntityDataVersionRepository<TData, TVersionData>>().WithId(LocalID).AsSingle().WithArguments(relativeRemotePath+"/");
      Container.Bind<IEntityVersionStorage<TData, TVersionData>>().To<LocalEntityDataVersionRepository<TData, TVersionData>>().FromResolve(LocalID);
      Container.Bind<ISubRepository<TData, TVersionData>>().To<LocalEntityDataVersionRepository<TData, TVersionData>>().FromResolve(LocalID).WhenInjectedInto<LocalEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>();
      // These are three separate AsCached bindings, so Zenject creates three DataRepository
      // instances. The remote one reads relativeRemotePath, while the local and fallback ones
      // share relativeLocalPath but use different loaders.
      Container.Bind<IRepository<TData>>().WithId(remoteID).To<DataRepository<TData>>().AsCached().WithArguments(relativeRemotePath);
      Container.Bind<IRepository<TData>>().WithId(LocalID).To<DataRepository<TData>>().AsCached().WithArguments(relativeLocalPath);
      Container.Bind<IRepository<TData>>().WithId(FallbackID).To<DataRepository<TData>>().AsCached().WithArguments(relativeLocalPath);

      // Hands each source's raw-data repository to the EntityWithThumbnailsRepository of the same
      // ID, so the thumbnail-aware layer never mixes sources.
      Container.Bind<IRepository<TData>>().To<IRepository<TData>>().FromResolve(remoteID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(remoteID);
      Container.Bind<IRepository<TData>>().To<IRepository<TData>>().FromResolve(LocalID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(LocalID);
      Container.Bind<IRepository<TData>>().To<IRepository<TData>>().FromResolve(FallbackID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(FallbackID);

      Container.Bind<IDataLoader>().FromResolve(remoteID).WhenInjectedIntoID<ThumbnailRepository<TData>>(remoteID);
      Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedIntoID<ThumbnailRepository<TData>>(LocalID);
      Container.Bind<IDataLoader>().FromResolve(FallbackID).WhenInjectedIntoID<ThumbnailRepository<TData>>(FallbackID);

      // Each thumbnail repository is cached per binding and receives its own source's loader from
      // the bindings above.
      Container.Bind<ThumbnailRepository<TData>>().WithId(remoteID).AsCached();
      Container.Bind<ThumbnailRepository<TData>>().WithId(LocalID).AsCached();
      Container.Bind<ThumbnailRepository<TData>>().WithId(FallbackID).AsCached();

      Container.Bind<ThumbnailRepository<TData>>().FromResolve(remoteID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(remoteID);
      Container.Bind<ThumbnailRepository<TData>>().FromResolve(LocalID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(LocalID);
      Container.Bind<ThumbnailRepository<TData>>().FromResolve(FallbackID).WhenInjectedIntoID<EntityWithThumbnailsRepository<TData>>(FallbackID);

      // This is the combined data-plus-thumbnail layer for each source, and it feeds
      // ContentEntityStorage and ContentEntityRepository.
      Container.Bind<EntityWithThumbnailsRepository<TData>>().WithId(remoteID).AsCached();
      Container.Bind<EntityWithThumbnailsRepository<TData>>().WithId(LocalID).AsCached();
      Container.Bind<EntityWithThumbnailsRepository<TData>>().WithId(FallbackID).AsCached();
      
      // ContentEntityStorage sees only the local thumbnail repository, and it is given
      // relativeLocalPath as its argument.
      Container.Bind<EntityWithThumbnailsRepository<TData>>().FromResolve(LocalID).WhenInjectedInto<ContentEntityStorage<TData>>();
      Container.Bind<IContentEntityStorage<TData>>().To<ContentEntityStorage<TData>>().AsSingle().WithArguments(relativeLocalPath);
      Container.Bind<EntityWithThumbnailsRepository<TData>>().FromResolve(remoteID).WhenInjectedIntoID<ContentEntityRepository<TData, TEntity>>(remoteID);
      Container.Bind<EntityWithThumbnailsRepository<TData>>().FromResolve(LocalID).WhenInjectedIntoID<ContentEntityRepository<TData, TEntity>>(LocalID);
      Container.Bind<EntityWithThumbnailsRepository<TData>>().FromResolve(FallbackID).WhenInjectedIntoID<ContentEntityRepository<TData, TEntity>>(FallbackID);      
      // Each IRepository<TEntity> ID is exposed from the cached ContentEntityRepository with the
      // same ID.
      Container.Bind<IRepository<TEntity>>().WithId(remoteID).To<ContentEntityRepository<TData,TEntity>>().FromResolve(remoteID);
      Container.Bind<IRepository<TEntity>>().WithId(LocalID).To<ContentEntityRepository<TData,TEntity>>().FromResolve(LocalID);
      Container.Bind<IRepository<TEntity>>().WithId(FallbackID).To<ContentEntityRepository<TData,TEntity>>().FromResolve(FallbackID);
      Container.Bind<ContentEntityRepository<TData, TEntity>>().WithId(remoteID).AsCached();
      Container.Bind<ContentEntityRepository<TData, TEntity>>().WithId(LocalID).AsCached();
      Container.Bind<ContentEntityRepository<TData, TEntity>>().WithId(FallbackID).AsCached();
      
      // Without a condition, any consumer gets the remote entity repository as its data resolver.
      // LocalEntityVersionRepository is the exception and receives the local one.
      Container.Bind<IContentEntityDataResolver<TEntity, TData>>().To<ContentEntityRepository<TData,TEntity>>().FromResolve(remoteID);
      Container.Bind<IContentEntityDataResolver<TEntity, TData>>().To<ContentEntityRepository<TData,TEntity>>().FromResolve(LocalID).WhenInjectedIntoID<LocalEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>(LocalID);
      // RemoteEntityVersionRepository reads entities from the remote source.
      Container.Bind<IRepository<TEntity>>().FromResolve(remoteID).WhenInjectedInto<RemoteEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>();

      Container.Bind<IEntityVersionResolver<TEntity, ContentWithVersion<TData,TVersionData>>>().To<RemoteEntityVersionRepository<TData,TVersionData,TEntity,TVersion>>().FromResolve(remoteID);
      Container.Bind<RemoteEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>().WithId(remoteID).AsSingle();
      Container.Bind<ISubRepository<TEntity, TVersion>>().WithId(remoteID).To<RemoteEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>().FromResolve(remoteID);
      // The local and fallback sources use LocalEntityVersionRepository, each as its own AsCached
      // instance. Only the remote source has a version resolver bound.
      Container.Bind<ISubRepository<TEntity, TVersion>>().WithId(LocalID).To<LocalEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>().AsCached();
      Container.Bind<ISubRepository<TEntity, TVersion>>().WithId(FallbackID).To<LocalEntityVersionRepository<TData, TVersionData,TEntity,TVersion>>().AsCached();
      //installable entity service
      Container.Bind<ISubRepository<TEntity, TVersion>>().FromResolve(remoteID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(remoteID);
      Container.Bind<ISubRepository<TEntity, TVersion>>().FromResolve(LocalID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(LocalID);
      Container.Bind<ISubRepository<TEntity, TVersion>>().FromResolve(FallbackID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(FallbackID);
      Container.Bind<IRepository<TEntity>>().FromResolve(remoteID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(remoteID);
      Container.Bind<IRepository<TEntity>>().FromResolve(LocalID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(LocalID);
      Container.Bind<ILocalRepository<TEntity>>().FromResolve(LocalID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(LocalID);
      Container.Bind<IRepository<TEntity>>().FromResolve(FallbackID).WhenInjectedIntoID<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>(FallbackID);
      // The SourceLocationType argument marks each service's origin. The fallback service is
      // tagged Local even though it is resolved under FallbackID.
      Container.Bind<IRepository<TInstallableEntity>>().WithId(remoteID).To<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>().AsCached().WithArguments(SourceLocationType.Remote);
      Container.Bind<IRepository<TInstallableEntity>>().WithId(LocalID).To<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>().AsCached().WithArguments(SourceLocationType.Local);
      // This is a separate AsCached binding, so it is cached apart from the LocalID IRepository
      // binding on the previous line.
      Container.Bind<ILocalRepository<TInstallableEntity>>().WithId(LocalID).To<RepositoryEntityService<TEntity, TVersion, TInstallableEntity>>().AsCached().WithArguments(SourceLocationType.Local);
      Container.Bind<IRepository<TInstallableEntity>>().WithId(FallbackID).To<RepositoryEntityService<TEntity, TVersion,TInstallableEntity>>().AsCached().WithArguments(SourceLocationType.Local);
      
      // These conditional bindings feed the composite its inputs: remote and local services, plus
      // the local-only interface.
      Container.Bind<IRepository<TInstallableEntity>>().FromResolve(remoteID).WhenInjectedInto<CompositeInstallableEntityService<TInstallableEntity>>();
      Container.Bind<IRepository<TInstallableEntity>>().FromResolve(LocalID).WhenInjectedInto<CompositeInstallableEntityService<TInstallableEntity>>();
      Container.Bind<ILocalRepository<TInstallableEntity>>().FromResolve(LocalID).WhenInjectedInto<CompositeInstallableEntityService<TInstallableEntity>>();
      
      // The fallback source joins the composite only when _fallbackProducts is true at install
      // time. Changing the flag later does not alter bindings already made.
      if (_fallbackProducts)
        Container.Bind<IRepository<TInstallableEntity>>().FromResolve(FallbackID).WhenInjectedInto<CompositeInstallableEntityService<TInstallableEntity>>();

      // The composite is one singleton exposed under three contracts. WhenNotInjectedInto keeps it
      // from being handed to itself, so its own constructor receives the per-source bindings
      // above.
      Container.Bind(typeof(IRepository<TInstallableEntity>),typeof(ISiteplannerEntityService<TInstallableEntity>), typeof(ILocalRepository<TInstallableEntity>)).To<CompositeInstallableEntityService<TInstallableEntity>>().AsSingle().WhenNotInjectedInto<CompositeInstallableEntityService<TInstallableEntity>>();
      
      // The selection presenter factory gets the interactive removal service, while every other
      // consumer receives EntityRemovalService.
      Container.Bind<IContentRemovalService<TInstallableEntity>>().To<InteractiveContentRemovalService<TInstallableEntity>>().WhenInjectedInto<InstallableEntitySelectionItemPresenterFactory<TInstallableEntity>>();
      
      // Within EntityRemovalService, removal goes through CrowbarContentRemovalService, and entity
      // data is resolved from the local repository.
      Container.Bind<IContentRemovalService<TInstallableEntity>>().To<CrowbarContentRemovalService<TInstallableEntity>>().WhenInjectedInto<EntityRemovalService<TData, TVersionData, TEntity, TInstallableEntity>>();
      Container.Bind<IContentEntityDataResolver<TEntity, TData>>().To<ContentEntityRepository<TData, TEntity>>().FromResolve(LocalID).WhenInjectedInto<EntityRemovalService<TData, TVersionData, TEntity, TInstallableEntity>>();
      Container.Bind<IContentRemovalService<TInstallableEntity>>().To<EntityRemovalService<TData, TVersionData, TEntity, TInstallableEntity>>().AsCached();

      // The crowbar service resolves file paths through the local data loader.
      Container.Bind<IPathResolver>().To<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<CrowbarContentRemovalService<TInstallableEntity>>();
      
      // Chains downloads so that the default singleton is DownloadServiceWithErrorHandling, which
      // wraps LocalizedDownloadService, which in turn wraps EntityDownloadService.
      Container.Bind<IEntityDownloadService<TInstallableEntity>>().To<EntityDownloadService<TData, TVersionData, TEntity, TInstallableEntity>>().WhenInjectedInto<LocalizedDownloadService<TInstallableEntity>>();
      Container.Bind<IEntityDownloadService<TInstallableEntity>>().To<LocalizedDownloadService<TInstallableEntity>>().WhenInjectedInto<DownloadServiceWithErrorHandling<TInstallableEntity>>();
      Container.Bind<IEntityDownloadService<TInstallableEntity>>().To<DownloadServiceWithErrorHandling<TInstallableEntity>>().AsSingle();

      // The DownloadDriver is keyed by relativeLocalPath. It downloads through the remote loader
      // and reports to NoProgress.Instance, so progress updates are discarded.
      Container.Bind<IDataLoader>().FromResolve(remoteID).WhenInjectedIntoID<DownloadDriver>(relativeLocalPath);
      Container.Bind<IProgress<float>>().FromInstance(NoProgress.Instance).WhenInjectedIntoID<DownloadDriver>(relativeLocalPath);
      Container.Bind<DownloadDriver>().WithId(relativeLocalPath).AsCached();
      // WhenInjectedInto with the interface matches any class implementing
      // IEntityDownloadService<TInstallableEntity>, so each layer of the download chain can
      // receive this driver.
      Container.Bind<DownloadDriver>().FromResolve(relativeLocalPath).WhenInjectedInto<IEntityDownloadService<TInstallableEntity>>();

      // A single cached update service is bound per installable type.
      Container.Bind<IContentUpdateService<TInstallableEntity>>().To<EntityUpdateService<TEntity, TData, TInstallableEntity>>().AsCached();
      // The update service resolves entity data from the repository registered under RemoteID.
      Container.Bind<IContentEntityDataResolver<TEntity, TData>>().To<ContentEntityRepository<TData,TEntity>>().FromResolve(RemoteID).WhenInjectedIntoID<EntityUpdateService<TEntity, TData, TInstallableEntity>>(RemoteID);
    }
  }
}
