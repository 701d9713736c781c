/*
 * Loads workflows from workflows.json through the shared base repository and points each
 * workflow's texture at workflows/{Key}/{Thumbnail}.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class LocalWorkflowRepository : WorkflowRepositoryBase
    {
        public LocalWorkflowRepository([NotNull] IDataLoader loader) : base("workflows.json", loader)
        {
        }

        protected override string ResolveTexturePath(WorkflowData workflow)
        {
            return $"workflows/{GetKey(workflow)}/{GetThumbnail(workflow)}";
        }

        [NotNull]
        private static string GetKey([NotNull] WorkflowData workflow)
        {
            // A null key throws IncompleteDataException, which then carries a null key because Key
            // is the missing value.
            return workflow.Key ?? throw new IncompleteDataException(workflow.Key, nameof(workflow.Key));
        }

        [NotNull]
        private static string GetThumbnail([NotNull] WorkflowData workflow)
        {
            return workflow.Thumbnail ?? throw new IncompleteDataException(workflow.Key, nameof(workflow.Thumbnail));
        }
    }
}
