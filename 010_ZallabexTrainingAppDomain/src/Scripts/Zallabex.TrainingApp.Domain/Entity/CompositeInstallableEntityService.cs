/*
 * Merges same-keyed entities from several repositories into one entity per key. Each query reads
 * its sources in order and groups the items by Key. It buffers each group until the stream
 * completes, sorts it by AvailableVersion descending, and builds one entity with the factory from
 * derived versions and thumbnails. GetAll also removes groups that, while Online, have only
 * installed copies, and it copies changed license data from the master onto the installed copy.
 * The other two queries skip these side effects.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class CompositeInstallableEntityService<TEntity> : ISiteplannerEntityService<TEntity>, IRepository<TEntity>, ILocalRepository<TEntity>
		where TEntity : class, IInstallableEntity
	{
		[NotNull]
		private readonly ICompositeInstallableEntityFactory<TEntity> _factory;
		[NotNull]
		private readonly IApplicationStateProvider _applicationStateProvider;
		[NotNull]
		private readonly IContentRemovalService<TEntity> _removalService;
		[NotNull]
		private readonly IContentUpdateService<TEntity> _updateService;
		[ItemNotNull, NotNull]
		private readonly IRepository<TEntity>[] _repositories;
		[NotNull]
		private readonly ILocalRepository<TEntity> _localRepository;

		public CompositeInstallableEntityService
		(
			ILocalRepository<TEntity> localRepository,
			[NotNull] IEnumerable<IRepository<TEntity>> repositories,
			[NotNull] IApplicationStateProvider applicationStateProvider,
			[NotNull] IContentRemovalService<TEntity> removalService,
			[NotNull] ICompositeInstallableEntityFactory<TEntity> factory,
			[NotNull] IContentUpdateService<TEntity> updateService
		)
		{
			if (repositories == null) throw new ArgumentNullException(nameof(repositories));

			_localRepository = localRepository ?? throw new ArgumentNullException(nameof(localRepository));
			_applicationStateProvider = applicationStateProvider ?? throw new ArgumentNullException(nameof(applicationStateProvider));
			_removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
			_factory = factory ?? throw new ArgumentNullException(nameof(factory));
			// The repositories are copied once, so each call walks the same fixed set of
			// repositories.
			_repositories = repositories.ToArray();
			_updateService = updateService ?? throw new ArgumentException(nameof(updateService));
		}


		/// <summary>
		/// Concat subscribes to the repositories one after another, and each group's ToArray emits
		/// only on completion. So nothing appears until every repository finishes. Filtering and
		/// the license update see each group in arrival order, before sorting.
		/// </summary>
		public IObservable<TEntity> GetAll()
		{
			return _repositories.Select(s => s.GetAll())
				.Concat()
				.GroupBy(entity => entity.Key)
				.Select(entities => entities.ToArray())
				.SelectMany(
					entities =>
						entities.Where(RemoveEntityIfUnassigned)
							.Do(UpdateEntity)
							.Select(entityArray => MergeEntities(entityArray.OrderByDescending(p => p.AvailableVersion).ToArray())));
		}
		
		  /// <summary>
		  /// Same merge as GetAll, but without the removal filter or the license update.
		  /// </summary>
		  public IObservable<TEntity> GetAllFromVAL()
        {
            return _repositories.Select(s => s.GetAll())
                  .Concat()
                  .GroupBy(entity => entity.Key)
                  .Select(entities => entities.ToArray())
                  .SelectMany(
                      entities =>
                          entities.Select(entityArray => MergeEntities(entityArray.OrderByDescending(p => p.AvailableVersion).ToArray())));
        }

        /// <summary>
        /// Merges only the local repository's sources, grouped and sorted the same way.
        /// </summary>
        public IObservable<TEntity> GetAllFromLocal()
        {
            return _localRepository.GetAllFromLocal().Concat()
                .GroupBy(entity => entity.Key)
                .Select(entities => entities.ToArray())
                .SelectMany(
                    entities =>
                        entities.Select(entityArray => MergeEntities(entityArray.OrderByDescending(p => p.AvailableVersion).ToArray())));
        }

		/// <summary>
		/// Relies on the descending sort. The first item gives the available version, size and
		/// force flag, and the first installed item gives the installed version, or null if none is
		/// installed. Example: available 2.0 and a copy installed at 1.5 give available 2.0 and
		/// installed 1.5.
		/// </summary>
		[NotNull]
		private static IEntityVersions DetermineVersions([ItemNotNull, NotNull] TEntity[] entities)
		{
			Version masterAppVersion = entities.First().AvailableVersion;
			Version installedVersion = entities.FirstOrDefault(IsInstalled)?.InstalledVersion;

			return new EntityVersions(masterAppVersion, installedVersion,
				entities.First().PackageSize, entities.First().ForceUpdate);
		}

		[NotNull]
		private static IObservable<Texture> GetThumbnails([NotNull] EntityVariants<TEntity> variants) => GetThumbnails(variants.Master, variants.Local, variants.Remote);

		[NotNull]
		private static IObservable<Texture> GetThumbnails([NotNull] TEntity master, [CanBeNull] TEntity local, [CanBeNull] TEntity remote) => GetThumbnails(master.Thumbnail, local?.Thumbnail, remote?.Thumbnail);

		/// <summary>
		/// Uses the local thumbnail followed by the remote one when both copies exist. Otherwise
		/// only the master's thumbnail is used.
		/// </summary>
		[NotNull]
		private static IObservable<Texture> GetThumbnails([NotNull] IObservable<Texture> master, [CanBeNull] IObservable<Texture> local, [CanBeNull] IObservable<Texture> remote) => GetThumbnailsFromLocalAndRemote(local, remote) ?? master;

		[CanBeNull]
		private static IObservable<Texture> GetThumbnailsFromLocalAndRemote([CanBeNull] IObservable<Texture> local, [CanBeNull] IObservable<Texture> remote)
		{
			return local != null && remote != null
				? local.Concat(remote)
				: null;
		}

		private static Boolean IsInstalled([NotNull] TEntity product) => product.InstalledVersion != null;

		/// <summary>
		/// Keeps the group if it has a not-installed copy or the state is not Online. Otherwise it
		/// starts removal of the first item without waiting and drops the group.
		/// </summary>
		[NotNull]
		private Boolean RemoveEntityIfUnassigned([NotNull] TEntity[] entities)
		{
			EntityVariants<TEntity> variants = new EntityVariants<TEntity>(entities);

			if (variants.Remote != null || _applicationStateProvider.Current != ApplicationState.Online) return true;

			_removalService.Remove(variants.Master).Subscribe();
			return false;
		}

		/// <summary>
		/// Acts only when an installed copy's license start or duration differs from the master's.
		/// With no not-installed copy, the master is the first item, possibly the installed copy
		/// itself, which then matches and is left alone.
		/// </summary>
		private void UpdateEntity(TEntity[] entities)
		{
			EntityVariants<TEntity> variants = new EntityVariants<TEntity>(entities);
			TEntity local = variants.Local;
			TEntity master = variants.Master;

			if (local == null || local.LicenseInformation.LicenseStart == master.LicenseInformation.LicenseStart && local.LicenseInformation.LicenseDuration == master.LicenseInformation.LicenseDuration)
			{
				return;
			}

			local.LicenseInformation = master.LicenseInformation;
			_updateService.Update(local).Subscribe();
		}

		/// <summary>
		/// Receives the sorted array, so Master here is the not-installed copy if present,
		/// otherwise the highest version.
		/// </summary>
		[NotNull]
		private TEntity MergeEntities([NotNull] TEntity[] entities)
		{
			EntityVariants<TEntity> variants = new EntityVariants<TEntity>(entities);
			IObservable<Texture> thumbnails = GetThumbnails(variants);
			return _factory.CreateFrom(variants, DetermineVersions(entities), thumbnails);
		}
	}
}
