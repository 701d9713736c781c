/*
 * Follows another sub-step provider and republishes each sub-step, replacing its instructions with
 * the assessment's hotspot or simulation message, depending on the interaction. Other sub-steps,
 * and those whose message is null, pass through unchanged. It handles the current sub-step at
 * construction, so Current is set from the start.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The workflow's sub-steps as an assessment shows them: a hotspot or simulation sub-step asks for the task
    /// instead of telling how to do it.
    /// </summary>
    public sealed class AssessmentSubStepProvider : ICurrentEntityProvider<WorkflowSubStep>
    {
        [NotNull] private readonly AssessmentInstructionMessages _messages;

        public AssessmentSubStepProvider([NotNull] ICurrentEntityProvider<WorkflowSubStep> subSteps,
            [NotNull] AssessmentInstructionMessages messages)
        {
            if (!messages) throw new ArgumentNullException(nameof(messages));

            _messages = messages;
            subSteps.Changed += HandleSubStepChange;
            HandleSubStepChange(subSteps.Current);
        }

        public event Action<WorkflowSubStep> Changed;

        public WorkflowSubStep Current { get; private set; }

        private void HandleSubStepChange([CanBeNull] WorkflowSubStep subStep)
        {
            var instructions = subStep?.Interaction == WorkflowInteraction.Hotspot ? _messages.HotspotInstructions
                : subStep?.Interaction == WorkflowInteraction.Simulation ? _messages.SimulationInstructions : null;
            // The copy keeps every other field, so only the instruction text differs from the
            // source sub-step.
            Current = instructions == null ? subStep : new WorkflowSubStep(subStep.Key, instructions, subStep.Layout,
                subStep.IsAssessmentAvailable, subStep.Question, subStep.Assets, subStep.Interaction, subStep.SimulationSetup);
            Changed?.Invoke(Current);
        }
    }
}
