/*
 * Filters hotspot interactions during an assessment: a hotspot is forwarded as a hotspot
 * interaction only when RandomHotspotSelectionService reports it as matching; any other hotspot is
 * passed on as a background interaction.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	/// <summary>
	/// Decorator of <see cref="IWorkflowSubStepInteractionReceiver"/> for assessment workflow.
	/// </summary>
	public sealed class AssessmentHotspotInteractionReceiver : IWorkflowSubStepInteractionReceiver
	{
		[NotNull]
		private readonly IWorkflowSubStepInteractionReceiver _receiver;

		[NotNull]
		private readonly RandomHotspotSelectionService _randomHotspotSelection;

		public AssessmentHotspotInteractionReceiver([NotNull] IWorkflowSubStepInteractionReceiver receiver, [NotNull] RandomHotspotSelectionService randomHotspotSelection)
		{
			_receiver = receiver ?? throw new ArgumentNullException(nameof(receiver));
			_randomHotspotSelection = randomHotspotSelection;
		}

		/// <summary>
		/// A non-matching hotspot counts the same as touching empty background.
		/// </summary>
		public void InteractedWithHotspot(WorkflowHotspotBase hotspot)
		{
			if (_randomHotspotSelection.IsMatchingHotspot(hotspot))
			{
				_receiver.InteractedWithHotspot(hotspot);
			}
			else
			{
				_receiver.InteractedWithBackground();
			}
		}

		public void InteractedWithBackground()
		{
			_receiver.InteractedWithBackground();
		}
	}
}
