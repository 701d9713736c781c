using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// Contains the assessments duration time with their score and their reachable score
  /// </summary>
  public sealed class AssessmentSummary
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AssessmentSummary"/> with the given parameters
    /// </summary>
    /// <param name="time">How long the course was active</param>
    /// <param name="score">How much the user scored for the simulation</param>
    /// <param name="timeBonus">How much the user scored for the time duration</param>
    /// <param name="reachablePoints">How many points the user could get throughout the simulation</param>
    /// <param name="previousPoints">How many points the user got in the last try</param>
    public AssessmentSummary(Vector2 time, int score, int timeBonus, int reachablePoints, int previousPoints)
    {
      // Example: Score 30 with TimeBonus 5 gives FinalScore 35. Because ReachablePoints comes from
      // steps times points per step, FinalScore can exceed ReachablePoints. Nothing here checks
      // that score is non-negative or within the reachable points.
      Time = time;
      Score = score;
      TimeBonus = timeBonus;
      ReachablePoints = reachablePoints;
      PreviousPoints = previousPoints;
    }

    /// <summary>
    /// Gets the time which the workflow was active
    /// </summary>
    public Vector2 Time { get; }

    /// <summary>
    /// Gets the amount of points the user earned for the given simulation
    /// </summary>
    public int Score { get; }

    /// <summary>
    /// Gets the amount of points the user earned for the time needed to
    /// complete the simulation
    /// </summary>
    public int TimeBonus { get; }

    /// <summary>
    /// Gets the final score counted with the Score and TimeBonus
    /// </summary>
    public int FinalScore => Score + TimeBonus;

    /// <summary>
    /// Gets the amount of the points which could be achieved with this simulations
    /// </summary>
    public int ReachablePoints { get; }

    /// <summary>
    /// Gets the amount points archieved the last time this workflow was completed
    /// </summary>
    public int PreviousPoints { get; }
  }
}
