/*
 * Loads the trainings for a product from a features JSON array next to the product's resolved path
 * and turns each feature into a Training. GetAll streams the features and maps each one through
 * CreateTraining. CreateTraining checks the required fields and loads the thumbnail from the
 * features folder. The JSON file and the thumbnails share one base: the resolved product path plus
 * "/features".
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using System;

    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Equipment;

    using JetBrains.Annotations;

    using UniRx;

    using UnityEngine;

    using Unit = UniRx.Unit;

    public sealed class TrainingRepository : ISubRepository<InstallableProduct, Training>
    {
        [NotNull]
        private readonly IDataLoader _loader;

        [NotNull]
        private readonly IEntityPathResolver<InstallableProduct> _pathResolver;

        public TrainingRepository([NotNull] IDataLoader loader, [NotNull] IEntityPathResolver<InstallableProduct> pathResolver)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _pathResolver = pathResolver;
        }

        public IObservable<Training> GetAll(InstallableProduct parent)
        {
            return GetFeatures(parent).Select((feature) =>
            {
                return this.CreateTraining(parent, feature);
            });
        }

        [NotNull]
        private Training CreateTraining([NotNull] InstallableProduct product, [NotNull] DeviceFeatureData feature)
        {
            var parent = product;
            // The numeric feature ID becomes the training key and also labels any
            // IncompleteDataException raised for this feature.
            string key = feature.ID.ToString();
            var name = feature.Name?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(feature.ID, nameof(feature.Name));
            var description = feature.Description?.ConvertToTranslationData()?.ToTranslation() ?? throw new IncompleteDataException(feature.ID, nameof(feature.Description));
            // The scene address is required; a feature without one fails here before its thumbnail
            // is loaded.
            string sceneAddress = feature.SceneAddress ?? throw new IncompleteDataException(feature.ID, nameof(feature.SceneAddress));
            // For a product path "products/a" and a thumbnail "t.png", this loads
            // "products/a/features/t.png".
            var thumbnail = _loader.LoadTexture(this.GetRelativeFeaturesPathFor(product) + '/' + feature.Thumbnail);
            bool ar = feature.AR;
            // Every training from this repository gets BusinessUnit.Default as its type, whatever
            // the feature data holds.
            var type = BusinessUnit.Default;

            return new Training(parent, key, name, description, sceneAddress, thumbnail, ar, type);
        }

        [NotNull]
        private IObservable<DeviceFeatureData> GetFeatures([NotNull] InstallableProduct product)
        {
            // For a product path "products/a", this reads "products/a/features.json".
            return _loader.LoadDataArray<DeviceFeatureData>(this.GetRelativeFeaturesPathFor(product) + ".json");
        }

        [NotNull]
        private string GetRelativeFeaturesPathFor([NotNull] InstallableProduct product)
        {
            return _pathResolver.ResolveRelativePath(product) + "/features";
        }
    }
}
