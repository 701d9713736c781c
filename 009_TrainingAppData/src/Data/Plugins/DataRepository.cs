/*
 * Loads every item of type T from one fixed relative path through a data loader and emits the
 * items one by one. An optional path processor can first rewrite the path for the loader. Any load
 * failure is swallowed, so a missing or broken source gives an empty stream.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed class DataRepository<T> : IRepository<T>
    {
        [NotNull]
        private readonly IRelativePathProcessor _relativePathProcessor;

        [NotNull]
        private readonly IDataLoader _loader;
        
        [NotNull]
        private readonly string _relativePath;

        public DataRepository(
            [NotNull] IDataLoader loader,
            [NotNull] string relativePath,
            IRelativePathProcessor relativePathProcessor)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _relativePath = relativePath ?? throw new ArgumentNullException(nameof(relativePath));
            // Unlike the other arguments, this one may be null. GetAll then uses the relative path
            // unchanged.
            _relativePathProcessor = relativePathProcessor;
        }

        public IObservable<T> GetAll()
        {
            // CatchIgnore turns an error into plain completion, so subscribers never see why
            // nothing arrived.
            return _loader.LoadDataArray<T>(_relativePathProcessor == null ? 
                _relativePath : 
                _relativePathProcessor.ProcessPathForLoaders(_loader, _relativePath))
                .CatchIgnore();
        }
    }
}
