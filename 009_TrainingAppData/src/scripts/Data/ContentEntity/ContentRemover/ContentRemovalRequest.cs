/*
 * Immutable holder for a single installable entity, set once in the constructor and exposed
 * read-only.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ContentRemovalRequest
    {
        public ContentRemovalRequest([NotNull] IInstallableEntity entity)
        {
            Entity = entity;
        }

        [NotNull]
        public IInstallableEntity Entity { get; }
    }
}
