/*
 * Builds a workflow's thumbnail path as workflows/{Key}/{Thumbnail}, so Key "pump" with Thumbnail
 * "t.png" yields workflows/pump/t.png. A null Thumbnail throws IncompleteDataException naming the
 * workflow key.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class LocalWorkflowThumbnailPathResolver : IEntityPathResolver<WorkflowData>
    {
        public string ResolveRelativePath(WorkflowData entity)
        {
            return $"workflows/{entity.Key}/{GetThumbnail(entity)}";
        }

        [NotNull]
        private static string GetThumbnail([NotNull] WorkflowData entity)
        {
            return entity.Thumbnail ?? throw new IncompleteDataException(entity.Key, nameof(entity.Thumbnail));
        }
    }
}
