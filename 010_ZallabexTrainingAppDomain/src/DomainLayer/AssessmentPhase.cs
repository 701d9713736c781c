namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// Contains information which are used to count and display  the score for that workflowphas
  /// </summary>
  public sealed class AssessmentPhase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentPhase"/> with the given parameters
    /// </summary>
    /// <param name="phase">The phase which is observed</param>
    /// <param name="maxScore">The max achievable score in this phase</param>
    public AssessmentPhase(WorkflowPhase phase, float maxScore)
    {
      // Both values are stored as given: phase is not null-checked and maxScore may be zero or
      // negative.
      Phase = phase;
      MaxScore = maxScore;
    }

    /// <summary>
    /// The <see cref="WorkflowPhase"/> which represent the assessment
    /// </summary>
    public WorkflowPhase Phase { get; }

    /// <summary>
    /// Gets the max achievable score of this assessment
    /// </summary>
    public float MaxScore { get; }
  }
}
