using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The installed versions of a workflow, as its download stored them.
  /// </summary>
  public sealed class LocalWorkflowVersionRepository : ISubRepository<WorkflowData, WorkflowVersionData>
  {
    [NotNull] readonly IDataLoader _loader;

    public LocalWorkflowVersionRepository([NotNull] IDataLoader loader)
    {
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
    }

    public IObservable<WorkflowVersionData> GetAll(WorkflowData parent) =>
      _loader.LoadDataArray<WorkflowVersionData>($"workflows/{parent.Key}/versions.json");
  }
}
