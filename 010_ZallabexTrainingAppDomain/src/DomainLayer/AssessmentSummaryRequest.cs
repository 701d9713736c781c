namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// A marker class to provide the type for the IRequestUserResponseService,
  /// which will make the service display a prompt
  /// </summary>
  public sealed class AssessmentSummaryRequest
  {
  }
}
