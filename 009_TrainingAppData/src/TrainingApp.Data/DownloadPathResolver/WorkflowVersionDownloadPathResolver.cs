/*
 * Builds slash-joined storage paths for a workflow version: the local path includes the version
 * name, while the remote path stops at the workflow key.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using static UniRx.Observable;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowVersionDownloadPathResolver : IDownloadPathResolver<WorkflowData, WorkflowVersionData>
  {
    public string ResolveLocalPath(WorkflowData data, WorkflowVersionData version)
    {
      return String.Join("/", "workflows", data.Key, version.Name);
    }

    public string ResolveRemotePath(WorkflowData data, WorkflowVersionData version)
    {
      // The empty last element leaves a trailing slash, so key "w1" gives "workflows/w1/".
      return String.Join("/", "workflows", data.Key, "");
    }
  }
}
