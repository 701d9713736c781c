using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The workflow pop out instructions presenter factory.
    /// </summary>
    /// <preliminary/>
    public sealed class WorkflowPopOutInstructionsPresenterFactory
    {
        [NotNull]
        private readonly AssessmentInstructionMessages _instructionMessages;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPopOutInstructionsPresenterFactory"/> class.
        /// </summary>
        /// <param name="instructionMessages">The instruction messages.</param>
        public WorkflowPopOutInstructionsPresenterFactory(
            [NotNull] AssessmentInstructionMessages instructionMessages)
        {
            // The same bool-conversion check as in the presenter; any value converting to false is
            // rejected.
            if (!instructionMessages)
            {
                throw new ArgumentNullException(nameof(instructionMessages));
            }

            _instructionMessages = instructionMessages;
        }

        /// <summary>
        /// Creates a workflow pop out instructions presenter.
        /// </summary>
        /// <param name="view">The view associated with the presenter.</param>
        /// <returns>The presenter.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="view"/> is <see langword="null"/>.</exception>
        /// <preliminary/>
        [NotNull]
        internal WorkflowPopOutInstructionsPresenter Create([NotNull] IWorkflowInstructionsAssetView view)
        {
            // Every presenter created here shares the one messages instance. A null view makes the
            // presenter constructor throw ArgumentNullException.
            return new WorkflowPopOutInstructionsPresenter(view, _instructionMessages);
        }
        
    }
}
