using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// providing relevant information for the presentation of a <see cref="WorkflowStep"/>
    /// </summary>
    [UsedImplicitly]
    public sealed class PresentationStep
    {
        public PresentationStep(string description)
        {
            // the description is stored as given; null is not rejected.
            Description = description;
        }

        public string Description { get; }
    }
}
