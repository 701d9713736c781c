/*
 * Records where each workflow phase was left, as one local entry per workflow and phase, stored
 * through LocalEntries at the constructor's path. Store and Retrieve build their keys with the
 * same Key function, so an entry written by one is found by the other.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Where each phase of each workflow was left, kept in the local content between runs.
  /// </summary>
  public sealed class WorkflowProgressRepository : IWorkflowProgressRepository
  {
    [NotNull] readonly LocalEntries<ProgressData> _entries;

    public WorkflowProgressRepository([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter, [NotNull] string path)
    {
      _entries = new LocalEntries<ProgressData>(loader, exporter, path, e => Key(e.Workflow, e.Phase));
    }

    public IObservable<Unit> Store(string workflow, string phase, WorkflowProgress progress) =>
      _entries.Store(new ProgressData { Workflow = workflow, Phase = phase, Step = progress.Step, SubStep = progress.SubStep });

    public IObservable<WorkflowProgress> Retrieve(string workflow, string phase) =>
      _entries.Find(Key(workflow, phase)).Select(e => new WorkflowProgress(e.Step, e.SubStep));

    /// <summary>
    /// For example, workflow "pump" and phase "intro" give the key "pump/intro".
    /// </summary>
    static string Key(string workflow, string phase) => workflow + "/" + phase;

    /// <summary>
    /// The stored record. Step and SubStep hold the WorkflowProgress values as strings.
    /// </summary>
    sealed class ProgressData
    {
      public string Workflow { get; set; }
      public string Phase { get; set; }
      public string Step { get; set; }
      public string SubStep { get; set; }
    }
  }
}
