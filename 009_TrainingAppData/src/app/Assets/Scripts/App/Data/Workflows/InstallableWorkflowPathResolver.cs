/*
 * Resolves installable workflow paths through the shared base resolver, using the "workflows"
 * folder.
 */
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class InstallableWorkflowPathResolver : InstallableEntityPathResolverBase<InstallableWorkflow>
    {
        public InstallableWorkflowPathResolver() : base("workflows")
        {
        }
    }
}
