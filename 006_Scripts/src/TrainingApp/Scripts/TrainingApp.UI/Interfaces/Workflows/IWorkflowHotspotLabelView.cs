/*
 * Hotspot label view that is set up from a non-null WorkflowHotspotLabel, then toggled, or hidden
 * outright with ForceHide.
 */
using Zallabex.Common.Localization;

using Zallabex.TrainingApp.Domain.Workflows;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowHotspotLabelView
    {
        #region Methods

        void Setup([NotNull] WorkflowHotspotLabel label);
        void Toggle();
        void ForceHide();

        #endregion
    }


}
