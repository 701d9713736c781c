/*
 * Follows another sub-step provider and republishes each of its sub-steps with one randomly chosen
 * interactable hotspot, from all of the sub-step's assets, as the target. When that hotspot has
 * text, the sub-step is rebuilt with instructions asking for it; otherwise the incoming sub-step
 * passes through unchanged. IsMatchingHotspot compares a hotspot with the chosen one by reference.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	/// <summary>
	/// Picks one of the interactable hotspots of each assessment sub-step at random as the one to find, and asks for it
	/// by its text.
	/// </summary>
	public sealed class RandomHotspotSelectionService : ICurrentEntityProvider<WorkflowSubStep>
	{
		[NotNull]
		private readonly Random _random;

		[NotNull]
		private readonly AssessmentInstructionMessages _messages;

		[CanBeNull]
		private WorkflowHotspotBase _hotspot;

		public RandomHotspotSelectionService([NotNull] Random random, [NotNull] ICurrentEntityProvider<WorkflowSubStep> subSteps,
			[NotNull] AssessmentInstructionMessages messages)
		{
			_random = random ?? throw new ArgumentNullException(nameof(random));
			_messages = messages;
			subSteps.Changed += HandleSubStepChange;
			// Runs once at construction, so Current and the chosen hotspot are set before the
			// first change arrives.
			HandleSubStepChange(subSteps.Current);
		}

		public event Action<WorkflowSubStep> Changed;

		public WorkflowSubStep Current { get; private set; }

		internal bool IsMatchingHotspot([NotNull] WorkflowHotspotBase hotspot) => ReferenceEquals(hotspot, _hotspot);

		private void HandleSubStepChange([CanBeNull] WorkflowSubStep subStep)
		{
			var hotspots = subStep?.Assets.SelectMany(a => a.Hotspots).Where(h => h.Interactable).ToArray() ?? new WorkflowHotspotBase[0];
			// Next(n) returns 0 to n-1, so 3 hotspots give index 0, 1 or 2. With no hotspots there
			// is no target.
			_hotspot = hotspots.Length > 0 ? hotspots[_random.Next(hotspots.Length)] : null;
			Current = _hotspot?.Text == null ? subStep : new WorkflowSubStep(subStep.Key, _messages.GetHotspotInstructions(_hotspot),
				subStep.Layout, subStep.IsAssessmentAvailable, subStep.Question, subStep.Assets, subStep.Interaction, subStep.SimulationSetup);
			Changed?.Invoke(Current);
		}
	}
}
