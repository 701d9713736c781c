/*
 * Keeps the time spent per workflow phase as local entries, each keyed by the workflow and phase
 * joined with '/', e.g. 'w1/intro'. Store writes one entry for the pair, and Retrieve gives the
 * stored time of the matching entry.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The time spent in each phase of each workflow, kept in the local content between runs.
  /// </summary>
  public sealed class TimeTrackingRepository : ITimeTrackingRepository
  {
    [NotNull] readonly LocalEntries<TimeData> _entries;

    public TimeTrackingRepository([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter, [NotNull] string path)
    {
      _entries = new LocalEntries<TimeData>(loader, exporter, path, e => Key(e.Workflow, e.Phase));
    }

    public IObservable<Unit> Store(string workflowKey, string phaseKey, float time) =>
      _entries.Store(new TimeData { Workflow = workflowKey, Phase = phaseKey, Time = time });

    /// <summary>
    /// The lookup key is built exactly as the constructor's key selector builds it from an entry,
    /// so lookups match stored entries.
    /// </summary>
    public IObservable<float> Retrieve(string workflowKey, string phaseKey) =>
      _entries.Find(Key(workflowKey, phaseKey)).Select(e => e.Time);

    static string Key(string workflow, string phase) => workflow + "/" + phase;

    sealed class TimeData
    {
      public string Workflow { get; set; }
      public string Phase { get; set; }
      public float Time { get; set; }
    }
  }
}
