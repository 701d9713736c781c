using Zallabex.Common.Localization;
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Defines a workflow phase.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowPhase:IContentEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPhase" /> class.
        /// </summary>
        /// <param name="workflow">Assotiated workflow.</param>
        /// <param name="key">Phase key.</param>
        /// <param name="title">Phase title.</param>
        /// <param name="description">Phase description.</param>
        /// <param name="thumbnail">Thumbnail source.</param>
        /// <param name="arSupport">Indicates whether AR installation is supported for this phase.</param>
        /// <param name="businessUnit">Business unit path of the workflow phase.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="workflow"/>, <paramref name="key"/>, <paramref name="title"/>, <paramref name="description"/>, 
        /// or <paramref name="thumbnail"/> is <see langword="null" />.</exception>
        public WorkflowPhase(
            [NotNull] InstallableWorkflow workflow, 
            [NotNull] string key,
            [NotNull] IImmediateTranslations title,
            [NotNull] IImmediateTranslations description,
            [NotNull] IObservable<Texture> thumbnail,
            bool arSupport,
            [NotNull] int phaseIndex,
            BusinessUnit businessUnit
        )
        {
            // Checks run in assignment order, so when several arguments are null the exception
            // names description first, then key, title, thumbnail and workflow.
            ARSupport = arSupport;
            Description = description??throw new ArgumentNullException(nameof(description));
            Key = key??throw new ArgumentNullException(nameof(key));
            Title = title??throw new ArgumentNullException(nameof(title));
            Thumbnail = thumbnail??throw new ArgumentNullException(nameof(thumbnail));
            Workflow = workflow??throw new ArgumentNullException(nameof(workflow));
            // Navigation finds a phase among its workflow's phases by matching this index, not by
            // reference or key. Phases of one workflow should therefore carry distinct indices.
            // The index stays settable after construction.
            WorkflowPhaseIndex = phaseIndex;
            ContentBusinessCategory = businessUnit;
        }

        /// <inheritdoc />
        public bool ARSupport { get; }

        /// <inheritdoc />
        public IContentData CachedContentData { get; }

        /// <summary>
        /// Gets a description of the phase.
        /// </summary>
        [NotNull]
        public IImmediateTranslations Description { get; }

        /// <summary>
        /// Gets a key of the phase.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets thumbnail source.
        /// </summary>
        [NotNull]
        public IObservable<Texture> Thumbnail { get; }

        /// <summary>
        /// Gets a title of the phase.
        /// </summary>
        [NotNull]
        public IImmediateTranslations Title { get; }

        /// <summary>
        /// Entity index;
        /// </summary>
        public int WorkflowPhaseIndex { get; set; }
        /// <summary>
        /// Gets a parent workflow.
        /// </summary>
        [NotNull]
        public InstallableWorkflow Workflow { get; }
        
        /// <summary>
        /// License information of the training.
        /// </summary>
        public LicenseInformation LicenseInformation { get; set; }
        
        /// <inheritdoc />
        public BusinessUnit ContentBusinessCategory { get; }
    }
}
