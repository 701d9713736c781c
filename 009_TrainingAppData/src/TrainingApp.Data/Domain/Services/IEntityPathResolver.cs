/*
 * Gives an entity's relative path; repositories append file names to it.
 */
namespace Zallabex.TrainingApp.Data
{
    using JetBrains.Annotations;

    public interface IEntityPathResolver<in T>
    {
        [NotNull]
        string ResolveRelativePath([NotNull] T entity);
    }
}
