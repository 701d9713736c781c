using System.Linq;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed partial class FilteringStepRepository
    {
        /// <summary>The step with only the sub-steps the filter lets through.</summary>
        [NotNull]
        private WorkflowStep FilterStep([NotNull] WorkflowStep step) =>
            new WorkflowStep(step.Phase, step.Key, step.Title, step.SubSteps.Where(_filter.Matching).ToArray());
    }
}
