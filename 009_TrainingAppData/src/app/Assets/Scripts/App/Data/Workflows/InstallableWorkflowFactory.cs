/*
 * Turns a workflow and its version record into an InstallableWorkflow with no thumbnail stream,
 * copying package size and force-update flag from the version record. The installed version equals
 * the available version only for a Local source. For example, version 1.2 from Local gives
 * available 1.2 and installed 1.2, while from any other source it gives available 1.2 and
 * installed null.
 */
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class InstallableWorkflowFactory : IInstallableEntityFactory<Workflow, WorkflowVersion, InstallableWorkflow>
    {
        public InstallableWorkflow Create(Workflow entity, WorkflowVersion versions, SourceLocationType location)
        {
            return new InstallableWorkflow(entity, BuildVersion(versions, location), entity.ARSupport,
                versions.SimulationScene, null);
        }

        [NotNull]
        private static EntityVersions BuildVersion([NotNull] WorkflowVersion versions, SourceLocationType location)
        {
            return new EntityVersions(versions.Version, GetInstalledVersion(versions, location),
                versions.PackageSize, versions.ForceUpdate);
        }

        [CanBeNull]
        private static System.Version GetInstalledVersion([NotNull] WorkflowVersion versions,
            SourceLocationType location)
        {
            return location != SourceLocationType.Local ? null : versions.Version;
        }
    }
}
