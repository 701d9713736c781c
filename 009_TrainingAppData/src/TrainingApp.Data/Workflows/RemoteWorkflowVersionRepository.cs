/*
 * Asks the server for a workflow's versions offered for the encoded app version, letting an
 * optional processor rewrite the request path before loading.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The newest version of a workflow the server offers for this app version.
  /// </summary>
  public sealed class RemoteWorkflowVersionRepository : ISubRepository<WorkflowData, WorkflowVersionData>
  {
    [NotNull] readonly IDataLoader _loader;
    [NotNull] readonly string _appVersion;
    [CanBeNull] readonly IRemoteLoaderRelativePathProcessor _relativePathProcessor;

    public RemoteWorkflowVersionRepository([NotNull] IDataLoader loader, [NotNull] Version appVersion,
                                           [CanBeNull] IRemoteLoaderRelativePathProcessor relativePathProcessor)
    {
      if (appVersion == null)
        throw new ArgumentNullException(nameof(appVersion));
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
      // The app version is encoded once, with the invariant culture, so the query string does not
      // depend on the device's number format.
      _appVersion = EncodedVersion.Encode(appVersion).ToString(CultureInfo.InvariantCulture);
      _relativePathProcessor = relativePathProcessor;
    }

    public IObservable<WorkflowVersionData> GetAll(WorkflowData parent)
    {
      var path = $"workflows/{parent.Key}/versions?appVersion={_appVersion}";
      // Without a processor, or when the processor returns null, the unprocessed path is used.
      return _loader.LoadData<WorkflowVersionData>(_relativePathProcessor?.GetProcessedPath(path) ?? path);
    }
  }
}
