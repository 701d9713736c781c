/*
 * Turns deserialized version records into domain WorkflowVersion objects bound to their workflow,
 * copying AR support, package size, the force-update flag and the simulation scene.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using static UnityEngine.Debug;
using Version = System.Version;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowVersionFactory : IEntityVersionFactory<Workflow, WorkflowVersionData, WorkflowVersion>
  {
    public WorkflowVersion Create(Workflow entity, WorkflowVersionData data)
    {
      return new WorkflowVersion(entity, GetContentVersion(data), GetAppVersion(data), data.ARSupport, data.PackageSize, data.ForceUpdate)
      {
        SimulationScene = data.SimulationScene
      };
    }

    /// <summary>
    /// Reading through IVersionData calls the record's explicit interface members, which decode the
    /// stored integer app version and parse the content version from the name instead of returning
    /// raw JSON fields.
    /// </summary>
    [NotNull]
    static Version GetAppVersion([NotNull] IVersionData data)
    {
      return data.AppVersion;
    }

    [NotNull]
    static Version GetContentVersion([NotNull] IVersionData data)
    {
      return data.ContentVersion;
    }
  }
}
