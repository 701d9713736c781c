/*
 * Builds a version object from an entity and its version data. The constraints tie the resulting
 * version type to that same entity type.
 */
namespace Zallabex.TrainingApp.Data
{
    using Zallabex.TrainingApp.Domain;

    using JetBrains.Annotations;

    public interface IEntityVersionFactory<in TEntity, in TVersionData, out TVersion>
        where TEntity : class, IContentEntity
        where TVersionData : class, IVersionData
        where TVersion : EntityVersionBase<TEntity>
    {
        [NotNull]
        TVersion Create([NotNull] TEntity entity, [NotNull] TVersionData data);
    }
}
