/*
 * Deletes an installable entity's content from disk. The entity path resolver gives the entity's
 * relative path, the path resolver turns that into an absolute directory, and that directory is
 * removed recursively with everything under it.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using System.IO;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed class CrowbarContentRemovalService<T> : IContentRemovalService<T>
        where T : IInstallableEntity
    {
        [NotNull]
        private readonly IPathResolver _absolutePathResolver;
        [NotNull]
        private readonly IEntityPathResolver<T> _relativePathResolver;

        public CrowbarContentRemovalService(
            [NotNull] IPathResolver absolutePathResolver,
            [NotNull] IEntityPathResolver<T> relativePathResolver)
        {
            _absolutePathResolver =
                absolutePathResolver ?? throw new ArgumentNullException(nameof(absolutePathResolver));
            _relativePathResolver =
                relativePathResolver ?? throw new ArgumentNullException(nameof(relativePathResolver));
        }

        public IObservable<Unit> Remove(T entity)
        {
            var entityPath = _relativePathResolver.ResolveRelativePath(entity);
            var rootPath = _absolutePathResolver.ResolvePath(entityPath);

            // A missing directory is not an error, so removing content that was never installed,
            // or was already removed, does nothing.
            if (Directory.Exists(rootPath))
            {
                Directory.Delete(rootPath, true);
            }

            // The deletion has already run when this returns, before anyone subscribes. The
            // observable only signals completion with no values, and a failed delete is thrown
            // from Directory.Delete rather than reported through the observable.
            return Observable.Empty<Unit>();
        }
    }
}
