/*
 * Loads one texture per key by resolving the key to a relative path and passing that path to the
 * loader. Nothing is cached here, so each GetAll call asks the loader again.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ThumbnailRepository<TKey> : ISubRepository<TKey, Texture2D>
    {
        [NotNull] private readonly IDataLoader _loader;
        [NotNull] private readonly IEntityPathResolver<TKey> _pathResolver;

        public ThumbnailRepository([NotNull] IDataLoader loader, [NotNull] IEntityPathResolver<TKey> pathResolver)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
        }

        public IObservable<Texture2D> GetAll(TKey key) =>
            _loader.LoadTexture(_pathResolver.ResolveRelativePath(key));
    }
}
