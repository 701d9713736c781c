/*
 * Adapts a resolver that yields workflow data with its version, passing each result's content and
 * version into a domain WorkflowWithVersion.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The workflow's data with its newest version on the server.
  /// </summary>
  public sealed class WorkflowVersionResolver : IEntityVersionResolver<Workflow, WorkflowWithVersion>
  {
    [NotNull] readonly IEntityVersionResolver<Workflow, ContentWithVersion<WorkflowData, WorkflowVersionData>> _resolver;

    public WorkflowVersionResolver([NotNull] IEntityVersionResolver<Workflow, ContentWithVersion<WorkflowData, WorkflowVersionData>> resolver)
    {
      _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
    }

    public IObservable<WorkflowWithVersion> ResolveVersionData(Workflow entity) =>
      _resolver.ResolveVersionData(entity).Select(data => new WorkflowWithVersion(data.Content, data.Version));
  }
}
