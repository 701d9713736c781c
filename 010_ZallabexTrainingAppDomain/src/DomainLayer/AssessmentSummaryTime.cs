using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// Contains the information about the duration time of the current Simulation
  /// </summary>
  public sealed class AssessmentSummaryTime
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentSummaryTime"/> class with the given parameters
    /// </summary>
    /// <param name="time">The time duration of the current Simulation</param>
    /// <param name="timeBonus">The score for the time duration</param>
    public AssessmentSummaryTime(Vector2 time, int timeBonus)
    {
      // Stored as given; AssessmentSummaryService copies both values into AssessmentSummary
      // unchanged.
      Time = time;
      TimeBonus = timeBonus;
    }

    /// <summary>
    /// The time which the workflow was active
    /// </summary>
    public Vector2 Time { get; }

    /// <summary>
    /// The amount of points the user earned for the time needed to
    /// complete the simulation
    /// </summary>
    public int TimeBonus { get; }
  }
}
