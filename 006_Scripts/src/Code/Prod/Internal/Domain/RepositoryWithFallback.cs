using System.Linq;
using UniRx;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Decorates given source of something, and if it returns nothing, then gives the data from
    /// another given source.
    /// </summary>
    /// <typeparam name="T">The type of the items to fetch.</typeparam>
    public sealed class RepositoryWithFallback<T> : IRepository<T>
    {
        /// <summary>
        /// The fallback is resolved from the binding with Id "Fallback".
        /// </summary>
        public RepositoryWithFallback([NotNull] IRepository<T> regularRepository,
                                      [Inject(Id = "Fallback")]
                                      [NotNull] IRepository<T> fallbackRepository)
        {
            _regularRepository = regularRepository
                   ?? throw new ArgumentNullException(nameof(regularRepository));
            _fallbackRepository = fallbackRepository
                  ?? throw new ArgumentNullException(nameof(fallbackRepository));
        }


        /// <inheritdoc cref="IRepository{T}.GetAll"/>
        public IObservable<T> GetAll()
        {
            // ToArray waits for the regular source to complete before anything is emitted. For
            // example, zero items means the fallback's items are returned, while 3 items means
            // those 3 are replayed. If the regular source never completes, nothing is emitted, and
            // its errors are not replaced by the fallback.
            return _regularRepository.GetAll().ToArray().SelectMany(entities => entities.Any()
                ? entities.ToObservable()
                : _fallbackRepository.GetAll());
        }


        [NotNull]
        private readonly IRepository<T> _fallbackRepository;

        [NotNull]
        private readonly IRepository<T> _regularRepository;
    }
}
