/*
 * Creates an entity from its data, given the repository with thumbnails for that data type.
 */
namespace Zallabex.TrainingApp.Data
{
    using JetBrains.Annotations;

    using Zallabex.TrainingApp.Data.Equipment;

    public interface IContentEntityFactory<TData, out TEntity>
    {
        [NotNull]
        TEntity Create([NotNull] TData data, [NotNull] EntityWithThumbnailsRepository<TData> repository);
    }
}
