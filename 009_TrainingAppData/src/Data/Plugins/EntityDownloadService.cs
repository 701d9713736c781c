/*
 * Installs the newest version of an entity: its version data is resolved, the fragment downloaders
 * run one after another on a driver pointed at that version's remote and local folders, a
 * different previously installed version is removed, the entity and version entries are stored,
 * and only then is the driver completed. Each fragment gets a slice of the progress sized by its
 * EstimatedEffort. The subscriber sees only progress; the internal Unit results are dropped, while
 * errors and completion are forwarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Downloads the newest version of an entity into the local content: each fragment (assets, axes, ...) in turn with its
    /// share of the progress, then the entity and its version are stored; an older installed version is removed.
    /// </summary>
    public sealed class EntityDownloadService<TData, TVersionData, TEntity, TInstallableEntity> : IEntityDownloadService<TInstallableEntity>
        where TData : class, IContentData
        where TVersionData : class, IVersionData
        where TEntity : class, IContentEntity
        where TInstallableEntity : InstallableEntityBase<TEntity>
    {
        [NotNull] private readonly DownloadDriver _driver;
        [NotNull] private readonly IEntityVersionResolver<TEntity, ContentWithVersion<TData, TVersionData>> _versionResolver;
        [NotNull] private readonly IDownloadPathResolver<TData, TVersionData> _pathResolver;
        [NotNull, ItemNotNull] private readonly IFragmentDownloadService<ContentWithVersion<TData, TVersionData>>[] _fragments;
        [NotNull] private readonly EntityAndVersionStorage<TData, TVersionData> _storage;
        [NotNull] private readonly IContentRemovalService<TInstallableEntity> _removalService;

        public EntityDownloadService(
            [NotNull] DownloadDriver driver,
            [NotNull] IEntityVersionResolver<TEntity, ContentWithVersion<TData, TVersionData>> versionResolver,
            [NotNull] IDownloadPathResolver<TData, TVersionData> pathResolver,
            [NotNull, ItemNotNull] IEnumerable<IFragmentDownloadService<ContentWithVersion<TData, TVersionData>>> fragments,
            [NotNull] EntityAndVersionStorage<TData, TVersionData> storage,
            [NotNull] IContentRemovalService<TInstallableEntity> removalService)
        {
            _driver = driver ?? throw new ArgumentNullException(nameof(driver));
            _versionResolver = versionResolver ?? throw new ArgumentNullException(nameof(versionResolver));
            _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
            // Fragments are copied into an array once, so their order is fixed and slice i of the
            // progress belongs to fragment i.
            _fragments = fragments?.ToArray() ?? throw new ArgumentNullException(nameof(fragments));
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
            _removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
        }

        /// <summary>
        /// Every subscription resolves the version again and starts a new download; the observer
        /// itself is passed in as the IProgress that receives reports.
        /// </summary>
        public IObservable<CurrentDownloadProgress> Download(TInstallableEntity installable) =>
            Observable.Create<CurrentDownloadProgress>(observer => _versionResolver
                .ResolveVersionData(installable.Entity)
                .SelectMany(content => Download(installable, content, new ProgressObserver<CurrentDownloadProgress>(observer)))
                .Subscribe(_ => { }, observer.OnError, observer.OnCompleted));

        [NotNull]
        private IObservable<Unit> Download([NotNull] TInstallableEntity installable, [NotNull] ContentWithVersion<TData, TVersionData> content,
            [NotNull] IProgress<CurrentDownloadProgress> progress)
        {
            // The driver is narrowed to this version's remote and local folders and tied to the
            // outer progress together with the entity's key.
            var driver = _driver.AppendPaths(_pathResolver.ResolveRemotePath(content.Content, content.Version),
                                             _pathResolver.ResolveLocalPath(content.Content, content.Version))
                                .WithProgress(progress, content.Content.Key);
            // Weights 3 and 1 would give the first fragment 0..0.75 and the second 0.75..1 of the
            // driver's progress.
            var slices = driver.BalancedSplit(_fragments.Select(f => f.EstimatedEffort).ToArray());
            var installed = installable.InstalledVersion;
            // A null installed version means nothing is installed, so nothing is removed;
            // reinstalling the same version also skips removal.
            var replaced = installed != null && installed != content.Version.ContentVersion;
            // Concat starts each fragment only after the previous one completes; a failing
            // fragment stops the rest and skips removal and storing.
            return _fragments.Select((fragment, i) => fragment.Download(content, driver.WithProgress(slices[i])))
                             .Concat()
                             .ToArray()
                             .SelectMany(_ => replaced ? _removalService.Remove(installable) : Observable.Return(Unit.Default))
                             .SelectMany(_ => _storage.Store(content.Content, content).ToArray())
                             .Select(_ =>
                             {
                                 // Completing the driver only after storing means full progress is
                                 // reported once the entries are saved.
                                 driver.Complete();
                                 return Unit.Default;
                             });
        }
    }
}
