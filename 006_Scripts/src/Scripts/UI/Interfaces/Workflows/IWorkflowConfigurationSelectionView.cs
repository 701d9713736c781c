/*
 * Configuration selection view built on IView that raises whenSelected and
 * TriggerSkipConfiguration.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowConfigurationSelectionView : IView
    {
        [NotNull]
		event System.Action whenSelected;
        [NotNull]
        event System.Action TriggerSkipConfiguration;
    }
}
