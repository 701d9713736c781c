/*
 * Selection list item view for InstallableSite entries; all of its behavior is inherited.
 */
using Zallabex.TrainingApp.Domain.SitePlanner;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public sealed class SiteSelectionItemView : InstallableEntitySelectionItemViewBase<InstallableSite>
    {
    }
}
