using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// Provides localized <see cref="Training"/>.
    /// </summary>
    public sealed class TrainingService : IContentEntityService<InstallableProduct, Training>
    {
        [NotNull]
        private readonly ISubRepository<InstallableProduct, Training> _trainings;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrainingService"/> class.
        /// </summary>
        /// <param name="trainings">A <see cref="ISubRepository{TParent,TSource}"/>, providing
        /// localized <see cref="Training"/>.</param>
        public TrainingService([NotNull] ISubRepository<InstallableProduct, Training> trainings)
        {
            // A null repository fails at construction rather than on the first GetEntities call.
            _trainings = trainings ?? throw new ArgumentNullException(nameof(trainings));
        }

        /// <inheritdoc />
        public IObservable<Training> GetEntities(InstallableProduct parent)
        {
            // The parent is passed straight through; whatever filtering or ordering there is
            // happens in the sub-repository.
            return _trainings.GetAll(parent);
        }
    }
}
