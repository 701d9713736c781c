/*
 * Reads the per-user workflow completions from the local "WorkflowCompletion.json" and turns each
 * record into a WorkflowUserCompletion. Missing completion lists, phase keys or states become
 * empty arrays. WorkflowCompletionService writes back to the same Path constant.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The users' workflow completions kept in the local content.
  /// </summary>
  public sealed class WorkflowCompletionRepository : IRepository<WorkflowUserCompletion>
  {
    internal const string Path = "WorkflowCompletion.json";

    [NotNull] readonly IDataLoader _loader;

    public WorkflowCompletionRepository([NotNull] IDataLoader loader)
    {
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
    }

    /// <summary>
    /// CatchIgnore sits before Select, so a missing or unreadable file gives an empty stream. A
    /// record without a user, or a completion without a key, still raises IncompleteDataException.
    /// </summary>
    public IObservable<WorkflowUserCompletion> GetAll() =>
      _loader.LoadDataArray<WorkflowUserCompletionData>(Path).CatchIgnore().Select(data => new WorkflowUserCompletion(
        data.User ?? throw new IncompleteDataException(nameof(data.User)),
        (data.WorkflowsCompletions ?? new WorkflowCompletionData[0]).Select(c => new WorkflowCompletion(
          c.Key ?? throw new IncompleteDataException(data.User, nameof(c.Key)), c.PhaseKeys ?? new string[0],
          c.PhaseCompletionStates ?? new bool[0]))));
  }
}
