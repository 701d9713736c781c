/*
 * Merges the master and local variants of one installable workflow into a single
 * InstallableWorkflow. The workflow and its AR support come from the master variant. The
 * simulation scene comes from the local variant and is null when no local variant exists. The
 * given versions and thumbnail stream are passed through unchanged.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Workflows
{
    public sealed class CompositeInstallableWorkflowFactory : ICompositeInstallableEntityFactory<InstallableWorkflow>
    {
        public InstallableWorkflow CreateFrom(EntityVariants<InstallableWorkflow> variants,
            IEntityVersions versions, IObservable<Texture> thumbnails)
        {
            var workflow = GetWorkflow(variants.Master);
            var simulationScene = GetSimulationScene(variants.Local);

            return new InstallableWorkflow(workflow, versions, workflow.ARSupport, simulationScene, thumbnails);
        }

        [CanBeNull]
        private static string GetSimulationScene([CanBeNull] InstallableWorkflow installable)
        {
            return installable?.SimulationScene;
        }

        [NotNull]
        private static Workflow GetWorkflow([NotNull] InstallableWorkflow installable)
        {
            return installable.Entity;
        }
    }
}
