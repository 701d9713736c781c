using System;
using UniRx;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Stores the workflow's axis categories as 'axes.json', as the products' axes are stored.
  /// </summary>
  public sealed class WorkflowAxesDownloadService : IFragmentDownloadService<ContentWithVersion<WorkflowData, WorkflowVersionData>>
  {
    public float EstimatedEffort => 0.1f;

    public IObservable<Unit> Download(ContentWithVersion<WorkflowData, WorkflowVersionData> workflow, DownloadDriver driver)
    {
      driver = driver.WithDescription("workflow/axes");
      var slices = driver.BalancedSplit(2, 1);
      return driver.LoadText("axisCategories", slices[0]).SelectMany(text => driver.StoreText("axes.json", text, slices[1]));
    }
  }
}
