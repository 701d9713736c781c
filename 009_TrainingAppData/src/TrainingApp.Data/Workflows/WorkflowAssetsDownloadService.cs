/*
 * Fragment downloader for workflows that hands its effort estimate and the download itself to a
 * shared asset download service, so the workflow's assets get the same handling and the same
 * progress share as that service gives.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   Downloads the workflow's assets (images, videos, portraits) into 'assets/' by their file names.
  /// </summary>
  public sealed class WorkflowAssetsDownloadService : IFragmentDownloadService<ContentWithVersion<WorkflowData, WorkflowVersionData>>
  {
    [NotNull] readonly EntityAssetDownloadService<WorkflowData, WorkflowVersionData> _assets;

    public WorkflowAssetsDownloadService([NotNull] EntityAssetDownloadService<WorkflowData, WorkflowVersionData> assets)
    {
      _assets = assets ?? throw new ArgumentNullException(nameof(assets));
    }

    public float EstimatedEffort => _assets.EstimatedEffort;

    public IObservable<Unit> Download(ContentWithVersion<WorkflowData, WorkflowVersionData> workflow, DownloadDriver driver) =>
      _assets.Download(workflow, driver);
  }
}
