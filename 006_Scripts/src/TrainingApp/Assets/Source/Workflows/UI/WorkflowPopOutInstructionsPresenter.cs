/*
 * Shows the instructions of a workflow instructions asset in a view, either all at once or one by
 * one at a fixed interval. Each Display call clears the view and cancels any timed sequence still
 * running before starting the new asset, and Dispose cancels it too. Instructions are numbered
 * from 1 and passed on with the asset's indent, fade-in duration and list type.
 */
using System;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The workflow pop out instructions presenter.
    /// </summary>
    /// <preliminary/>
    public sealed class WorkflowPopOutInstructionsPresenter : IDisposable
    {
        [NotNull]
        private readonly IWorkflowInstructionsAssetView _view;

        [NotNull]
        private readonly AssessmentInstructionMessages _assessmentInstructions;

        [CanBeNull]
        private IDisposable _displaySubscription;
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPopOutInstructionsPresenter"/> class.
        /// </summary>
        /// <param name="view">The workflow instruction view.</param>
        /// <param name="assessmentInstructions">The assessment instruction messages.</param>
        public WorkflowPopOutInstructionsPresenter([NotNull] IWorkflowInstructionsAssetView view, [NotNull] AssessmentInstructionMessages assessmentInstructions)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            // Checked through the type's boolean conversion rather than a plain null comparison.
            if (!assessmentInstructions)
            {
                throw new ArgumentNullException(nameof(assessmentInstructions));
            }

            _assessmentInstructions = assessmentInstructions;
        }

        /// <summary>
        /// Starts displaying the instructions of an instruction asset with a fixed time interval, if configured.
        /// </summary>
        /// <param name="asset">The instruction asset.</param>
        /// <preliminary/>
        public void Display([CanBeNull] WorkflowInstructionsAsset asset)
        {
            _view.Clear();

            // Stops a timed sequence from the previous asset so its remaining instructions do not
            // appear in the cleared view.
            _displaySubscription?.Dispose();
            _displaySubscription = null;

            if (asset == null)
            {
                return;
            }

            ShowInstructions(asset);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _displaySubscription?.Dispose();
        }

       

        private void ShowInstructions([NotNull] WorkflowInstructionsAsset asset)
        {
            var instructions = asset.Instructions.ToArray();
            // An asset with no instructions leaves the view empty.
            if (instructions.Length < 1)
            {
                return;
            }

            if (asset.DisplayInterval.TotalSeconds > 0)
            {
                _view.ShowInstruction(1, instructions[0], asset.Indent, asset.FadeInDuration, asset.ListType);

                // The first instruction is shown at once. The timer then emits 0, 1, 2 and so on,
                // which become indices 2, 3, 4, and these are zipped with the remaining
                // instructions, so the sequence ends when they run out. With three instructions
                // and a 2 second interval, instruction 1 appears at 0 s, 2 at 2 s and 3 at 4 s.
                _displaySubscription = Observable.Interval(asset.DisplayInterval)
                    .Select((_, index) => index + 2)
                    .Zip(instructions.Skip(1).ToObservable(), (index, instruction) => new { index, instruction })
                    .Do(
                        tuple => _view.ShowInstruction(
                            tuple.index,
                            tuple.instruction,
                            asset.Indent,
                            asset.FadeInDuration,
                            asset.ListType)
                    )
                    .Subscribe();

                return;
            }

            // With a zero or negative interval every instruction is shown immediately, numbered 1
            // to n.
            var index = 1;
            foreach (var instruction in instructions)
            {
                _view.ShowInstruction(index++, instruction, asset.Indent, asset.FadeInDuration, asset.ListType);
            }
        }

    }
}
