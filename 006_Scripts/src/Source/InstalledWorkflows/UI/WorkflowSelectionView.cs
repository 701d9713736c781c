using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Displays the a list of workflows which are installed and selected them
    /// </summary>
    [ExcludeFromCoverage("requires unity")]
    internal sealed class WorkflowSelectionView : InstallableEntitySelectionViewBase<InstallableWorkflow>
    {
    }
}
