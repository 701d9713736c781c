using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
  /// <summary>
  /// A filtration service to verify, whether a <see cref="WorkflowSubStep"/> should or should not be
  /// displayed. Every <see cref="WorkflowSubStep"/> which matches the rules defined in this service, will
  /// be skipped during the workflow navigation.
  /// </summary>
  public sealed class AssessmentSubStepFilter : IWorkflowSubStepFilter
  {
    /// <summary>
    /// Checks whether the given <see cref="WorkflowSubStep"/> is matching
    /// the specified rules inside this filter.
    /// </summary>
    /// <param name="step">The filtered <see cref="WorkflowSubStep"/></param>
    /// <returns>
    /// A boolean value which indicates whether the <see cref="WorkflowSubStep"/>
    /// matches the filtration rules.
    /// </returns>
    public bool Matching([NotNull] WorkflowSubStep step)
    {
      // A sub-step matches only if it is a hotspot or simulation interaction and has assessment
      // available; both conditions are required, and any other interaction type never matches.
      return (step.Interaction == WorkflowInteraction.Hotspot || step.Interaction == WorkflowInteraction.Simulation)
          && step.IsAssessmentAvailable;
    }

    private bool Matching([NotNull] IEnumerable<WorkflowAssetBase> stepAssets)
    {
      return stepAssets.Any(Matching);
    }

    private bool Matching([NotNull] WorkflowAssetBase asset)
    {
      return Matching(asset.Hotspots);
    }

    private bool Matching([NotNull] IEnumerable<WorkflowHotspotBase> hotspots)
    {
      return hotspots.Any(Matching);
    }

    private bool Matching([NotNull] WorkflowHotspotBase hotspot)
    {
      return hotspot.Interactable;
    }
  }
}
