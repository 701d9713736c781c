namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// Contains infoamations which are used for rewarding and displaying the score for that workflowstep
  /// </summary>
  public sealed class AssessmentStep
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentStep"/> class with the given parameters
    /// </summary>
    /// <param name="subStep">The <see cref="WorkflowSubStep"/>, which should be assessed</param>    
    public AssessmentStep(WorkflowSubStep subStep)
    {
      // Stored as given with no null check; the sub-step itself identifies the assessment.
      SubStep = subStep;
    }

    /// <summary>
    /// The <see cref="WorkflowSubStep"/> which this assessment belongs to
    /// </summary>
    public WorkflowSubStep SubStep { get; }
  }
}
