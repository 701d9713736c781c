using JetBrains.Annotations;
using Zenject;
using Zallabex.Common.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Defines a workflow substep.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSubStep : IEquatable<WorkflowSubStep>
    {
        /// <summary>
        /// Collection of assets.
        /// </summary>
        [ItemNotNull,NotNull]
        private readonly WorkflowAssetBase[] _assets;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSubStep" /> class.
        /// </summary>
        /// <param name="key">Step key within the step.</param>
        /// <param name="instructions">Instructional text.</param>
        /// <param name="layout">Layout mode.</param>
        /// <param name="question">Assessment Question.</param>
        /// <param name="assets">Collection of assets.</param>
        /// <param name="interaction">Interaction.</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/>, <paramref name="instructions"/>,
        /// <paramref name="layout"/>, or <paramref name="assets"/> is <see langword="null" />.</exception>
        public WorkflowSubStep(
            [NotNull] string key,
            [NotNull] IImmediateTranslations instructions,
            [NotNull] string layout,
            [NotNull] bool isAssessmentAvailable,
            [CanBeNull] IImmediateTranslations question,
            [NotNull,ItemNotNull] IEnumerable<WorkflowAssetBase> assets,
            WorkflowInteraction interaction,
            [CanBeNull] WorkflowSubStepSimulationSetup simulationSetup)
        {
            // assets is checked first because it is copied below.
            if(assets==null)
                throw new ArgumentNullException(nameof(assets));
            Key = key;
            // Copied to an array so the asset set cannot change after construction, whatever the
            // caller later does to its sequence.
            _assets = assets.ToArray();
            Instructions = instructions??throw new ArgumentNullException(nameof(instructions));
            Interaction = interaction;
            Layout=layout??throw new ArgumentNullException(nameof(layout));
            IsAssessmentAvailable = isAssessmentAvailable;
            // Question and SimulationSetup may be null, and Question is not tied to
            // IsAssessmentAvailable.
            Question=question;
            SimulationSetup=simulationSetup;
        }

        /// <summary>
        /// Gets a unique key of the substep.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets an stable set of assets associated with the step.
        /// </summary>
        [NotNull, ItemNotNull] 
        public IEnumerable<WorkflowAssetBase> Assets => _assets;

        /// <summary>
        /// Gets the level of interaction required by the step to be passed through.
        /// </summary>
        public WorkflowInteraction Interaction { get; }

        /// <summary>
        /// Gets an instructions for the user.
        /// </summary>
        [NotNull]
        public IImmediateTranslations Instructions { get; }

        /// <summary>
        /// Fixed at construction. Question may still be null even when this is true.
        /// </summary>
        [NotNull]
        public bool IsAssessmentAvailable { get; }

        /// <summary>
        /// Gets description of the displayed question in personal assessment.
        /// </summary>
        [CanBeNull]
        public IImmediateTranslations Question { get; }
        
        /// <summary>
        /// Gets an identifying layout mode of the step.
        /// </summary>
        [NotNull]
        public string Layout { get; }

        /// <summary>
        /// Gets a simulation setup for the step.
        /// </summary>
        [CanBeNull]
        public WorkflowSubStepSimulationSetup SimulationSetup { get; }

        /// <summary>
        /// Gets an asset for the target.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <returns>Asset or <see langword="null"/> if there is no matching asset in the collection.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is <see langword="null"/>.</exception>
        [CanBeNull]
        public WorkflowAssetBase GetAsset([NotNull] string target)
        {
            if(target==null)
                throw new ArgumentNullException(nameof(target));
            // Target match ignores case. SingleOrDefault throws InvalidOperationException when two
            // assets share a target, including targets that differ only in case. No match gives
            // null.
            return _assets.SingleOrDefault(asset => string.Equals(asset.Target, target, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc cref="IEquatable{T}" />
        public bool Equals(WorkflowSubStep other)
        {
            // Equality is by key ignoring case, so substeps in different steps with the same key
            // are equal. List lookups such as IndexOf then resolve to the first of them.
            return Key.Equals(other?.Key, StringComparison.OrdinalIgnoreCase);
        }


    }
}
