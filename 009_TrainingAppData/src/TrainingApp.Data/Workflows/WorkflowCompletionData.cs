using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The completion states of a workflow's phases, index by index.
  /// </summary>
  public class WorkflowCompletionData
  {
    [CanBeNull] public string Key { get; set; }

    [CanBeNull] public string[] PhaseKeys { get; set; }

    [CanBeNull] public bool[] PhaseCompletionStates { get; set; }
  }
}
