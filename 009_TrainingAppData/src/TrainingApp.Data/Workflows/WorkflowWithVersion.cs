/*
 * Pairs a workflow record with one of its version records; the internal constructor rejects null
 * for either, so both properties are always set.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowWithVersion
  {
    internal WorkflowWithVersion([NotNull] WorkflowData workflow, [NotNull] WorkflowVersionData version)
    {
      Workflow = workflow ?? throw new ArgumentNullException(nameof(workflow));
      Version = version ?? throw new ArgumentNullException(nameof(version));
    }

    [NotNull]
    internal WorkflowData Workflow { get; }

    [NotNull]
    internal WorkflowVersionData Version { get; }
  }
}
