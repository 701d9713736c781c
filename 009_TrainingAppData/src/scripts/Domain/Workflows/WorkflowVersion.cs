/*
 * A workflow's version record that adds an AR support flag and a settable simulation scene to the
 * version, app version, package size and force-update values it hands to its base type.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public sealed class WorkflowVersion : EntityVersionBase<Workflow>
    {
        public WorkflowVersion([NotNull] Workflow entity, [NotNull] Version version, [NotNull] Version appVersion, bool arSupport,
                               int packageSize, bool forceUpdate)
            : base(entity, version, appVersion, packageSize, forceUpdate)
        {
            ARSupport = arSupport;
        }

        public bool ARSupport { get; }

        /// <summary>The simulation scene the workflow's simulation steps run in, if any.</summary>
        [CanBeNull]
        public string SimulationScene { get; set; }
    }
}
