/*
 * Downloads a workflow's phase list and then each phase's steps, storing them locally and
 * reporting progress through the driver. Loading goes through TimeConvertingDataLoader. The list
 * text is parsed only to find the phase keys and is stored as "phases.json" in the form it was
 * loaded.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Stores the workflow's phase list as 'phases.json' and each phase's steps as '&lt;phase key&gt;.json', their times
  ///   converted to time spans.
  /// </summary>
  public sealed class WorkflowPhasesDownloadService : IFragmentDownloadService<ContentWithVersion<WorkflowData, WorkflowVersionData>>
  {
    [NotNull] readonly TimeConvertingDataLoader _loader;

    public WorkflowPhasesDownloadService([NotNull] TimeConvertingDataLoader loader)
    {
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
    }

    public float EstimatedEffort => 1f;

    public IObservable<Unit> Download(ContentWithVersion<WorkflowData, WorkflowVersionData> workflow, DownloadDriver driver)
    {
      driver = driver.WithLoader(_loader).WithDescription("workflow/phases");
      // Makes three progress slices from weights 1, 10 and 1: loading the list, downloading the
      // phases, and storing the list.
      var slices = driver.BalancedSplit(1, 10, 1);
      return driver.LoadText("phases", slices[0])
                   .SelectMany(text => JsonConvert.DeserializeObject<WorkflowPhaseData[]>(text)
                                                  .ToObservable()
                                                  .SelectManyWithProgress(slices[1], (phase, slice) => DownloadPhase(driver, phase, slice))
                                                  .SelectMany(_ => driver.StoreText("phases.json", text, slices[2])));
    }

    [NotNull]
    static IObservable<Unit> DownloadPhase([NotNull] DownloadDriver driver, [NotNull] WorkflowPhaseData phase, [NotNull] IProgress<float> progress)
    {
      // A phase without a key fails with IncompleteDataException before anything is loaded for it.
      var key = phase.Key ?? throw new IncompleteDataException(nameof(phase.Key));
      // Each phase's slice is divided 3 to 1 between loading "phases/<key>" and storing
      // "<key>.json".
      var slices = progress.BalancedSplit(3, 1);
      return driver.LoadText($"phases/{key}", slices[0]).SelectMany(text => driver.StoreText($"{key}.json", text, slices[1]));
    }
  }
}
