using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// installable <see cref="Workflow" />
    /// </summary>
    public sealed class InstallableWorkflow : InstallableEntityBase<Workflow>
    {
        /// <param name="workflow">workflow to wrap</param>
        /// <param name="arSupport">AR support of the workflow</param>
        /// <param name="simulationScene">scene used for simulation</param>
        /// <param name="versions">version provider for the given <see cref="InstallableEntityBase{TEntity}" /></param>
        /// <param name="thumbnails">thumbnails of the workflow</param>
        public InstallableWorkflow([NotNull] Workflow workflow, [NotNull] IEntityVersions versions, bool arSupport,
                                   [CanBeNull] string simulationScene,
                                   [CanBeNull] IObservable<Texture> thumbnails = null)
            : base(workflow, versions)
        {
            // this runs after the base constructor, so a workflow without cached content data
            // fails here, once the base has already been built.
            CachedContentData = workflow.CachedContentData ?? throw new ArgumentNullException(nameof(CachedContentData));
            ARSupport = arSupport;
            SimulationScene = simulationScene;

            // null thumbnails leave whatever Thumbnail the base set instead of overwriting it with
            // null.
            if (thumbnails != null)
            {
                Thumbnail = thumbnails;
            }
        }

        /// <summary>
        /// scene used for simulation
        /// </summary>
        [CanBeNull]
        public string SimulationScene { get; }
    }
}
