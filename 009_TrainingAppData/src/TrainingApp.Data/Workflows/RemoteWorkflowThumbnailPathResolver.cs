/*
 * Uses a workflow's own thumbnail path as its path, and throws when the entry has no thumbnail.
 */
namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class RemoteWorkflowThumbnailPathResolver : IEntityPathResolver<WorkflowData>
  {
    public string ResolveRelativePath(WorkflowData entity) =>
      entity.Thumbnail ?? throw new IncompleteDataException(entity.Key, nameof(entity.Thumbnail));
  }
}
