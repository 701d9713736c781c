using System;
using UniRx;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Stores the workflow's overview pages as 'overview.json' (their images come with the workflow's assets).
  /// </summary>
  public sealed class WorkflowOverviewDownloadService : IFragmentDownloadService<ContentWithVersion<WorkflowData, WorkflowVersionData>>
  {
    public float EstimatedEffort => 0.1f;

    public IObservable<Unit> Download(ContentWithVersion<WorkflowData, WorkflowVersionData> workflow, DownloadDriver driver)
    {
      driver = driver.WithDescription("workflow/overview");
      var slices = driver.BalancedSplit(2, 1);
      return driver.LoadText("overview", slices[0]).SelectMany(text => driver.StoreText("overview.json", text, slices[1]));
    }
  }
}
