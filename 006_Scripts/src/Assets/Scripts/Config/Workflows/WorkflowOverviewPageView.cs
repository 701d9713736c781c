using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A page of the workflow overview: holds the page's blocks and is shown while its tab is selected.
    /// </summary>
    public sealed class WorkflowOverviewPageView : MonoBehaviour
    {
        internal void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
