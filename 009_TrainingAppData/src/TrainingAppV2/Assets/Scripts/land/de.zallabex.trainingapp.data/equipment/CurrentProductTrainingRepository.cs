/*
 * Serves the trainings of whichever product the provider currently holds, delegating to the
 * product-to-training sub-repository.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// The trainings of the current product (none while no product is selected).
    /// </summary>
    public sealed class CurrentProductTrainingRepository : IRepository<Training>
    {
        [NotNull] private readonly ICurrentEntityProvider<InstallableProduct> _productProvider;
        [NotNull] private readonly ISubRepository<InstallableProduct, Training> _trainings;

        public CurrentProductTrainingRepository([NotNull] ICurrentEntityProvider<InstallableProduct> productProvider,
                                                [NotNull] ISubRepository<InstallableProduct, Training> trainings)
        {
            _productProvider = productProvider ?? throw new ArgumentNullException(nameof(productProvider));
            _trainings = trainings ?? throw new ArgumentNullException(nameof(trainings));
        }

        /// <summary>
        /// The current product is read when GetAll is called, not on subscription, so a product
        /// selected later needs a new GetAll call. With no product, the stream completes empty.
        /// </summary>
        public IObservable<Training> GetAll() =>
            _productProvider.Current == null ? Observable.Empty<Training>() : _trainings.GetAll(_productProvider.Current);
    }
}
