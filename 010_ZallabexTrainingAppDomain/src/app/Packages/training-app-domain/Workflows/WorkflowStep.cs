using Zallabex.Common.Localization;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Defines a workflow step.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowStep : IEquatable<WorkflowStep>
    {
        /// <summary>
        /// Collection of substeps.
        /// </summary>
        [ItemNotNull,NotNull]
        private readonly List<WorkflowSubStep> _subSteps;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowStep" /> class.
        /// </summary>
        /// <param name="phase">Parent phase.</param>
        /// <param name="key">Step key.</param>
        /// <param name="title">Step title.</param>
        /// <param name="subSteps">Collection of substeps.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="phase"/>, <paramref name="key"/>, <paramref name="title"/>, or <paramref name="subSteps"/> is <see langword="null" />.
        /// </exception>
        public WorkflowStep(
            [NotNull] WorkflowPhase phase,
            [NotNull] string key, 
            [NotNull] IImmediateTranslations title,
            [ItemNotNull,NotNull] IEnumerable<WorkflowSubStep> subSteps
        ){
            // subSteps is checked first because it is copied below. The copy means later changes
            // to the caller's sequence do not reach the step.
            if(subSteps==null)
                throw new ArgumentNullException(nameof(subSteps));
            Phase = phase??throw new ArgumentNullException(nameof(phase));
            Key = key??throw new ArgumentNullException(nameof(key));
            // Order is kept, and navigation positions are indices into this order.
            _subSteps = subSteps.ToList();
            Title=title??throw new ArgumentNullException(nameof(title));
        }

        /// <summary>
        /// Gets a unique key of the step.
        /// </summary>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets a parent phase.
        /// </summary>
        [NotNull]
        public WorkflowPhase Phase { get; }

        /// <summary>
        /// Gets a count of substeps.
        /// </summary>
        public int SubStepCount => _subSteps.Count;

        /// <summary>
        /// Gets an collection of substeps.
        /// </summary>
        [ItemNotNull, NotNull]
        public IEnumerable<WorkflowSubStep> SubSteps => _subSteps;

        /// <summary>
        /// Gets a title of the step.
        /// </summary>
        [NotNull]
        public IImmediateTranslations Title { get; }

        /// <summary>
        /// Gets a substep at a given index
        /// </summary>
        /// <param name="index">Index of the substep.</param>
        /// <returns>Substep at the given index or <see langword="null" /> if all the steps collection was completed.</returns>
        [CanBeNull]
        public WorkflowSubStep GetSubStep(int index)
        {
            // Out-of-range indices, negative ones included, give null instead of throwing. For
            // example, with 3 substeps, index 3 returns null.
            return index < 0 || index >= SubStepCount ? null : _subSteps[index];
        }

        /// <summary>
        /// Gets an index of the informed substep.
        /// </summary>
        /// <param name="subStep">Informed substep.</param>
        /// <returns>Index of the substep.</returns>
        public int IndexOf(WorkflowSubStep subStep)
        {
            // List lookup uses WorkflowSubStep.Equals, so a different instance with the same key,
            // ignoring case, is found. Returns -1 when absent.
            return _subSteps.IndexOf(subStep);
        }

        /// <inheritdoc cref="IEquatable{T}"/>
        public bool Equals(WorkflowStep other)
        {
            // Keys compare ignoring case, so "A1" equals "a1". A null other yields false.
            return Key.Equals(other?.Key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
