/*
 * Tracks the interaction type of the current sub-step to decide whether hotspots show a label:
 * simulation interactions get no text, all others get the hotspot's own text.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	public sealed class HotspotTextResolver
	{
		private WorkflowInteraction _interaction;
		
		public HotspotTextResolver([NotNull] ICurrentEntityProvider<WorkflowSubStep> subStepProvider)
		{
			subStepProvider.Changed += HandleChange;
			// Applied once during construction so the interaction is known before the first
			// Changed event; a null sub-step counts as Idle.
			HandleChange(subStepProvider.Current);
		}

		private bool IsSimulationInteraction => _interaction == WorkflowInteraction.Simulation;

		[CanBeNull]
		internal IImmediateTranslations ResolveText(WorkflowHotspotBase hotspot)
		{
			return IsSimulationInteraction
				? null
				: hotspot.Text;
		}

		private void HandleChange([CanBeNull] WorkflowSubStep subStep)
		{
			_interaction = subStep?.Interaction ?? WorkflowInteraction.Idle;
		}
	}
}
