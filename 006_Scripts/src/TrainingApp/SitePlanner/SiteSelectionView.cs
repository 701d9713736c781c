/*
 * Site selection view over InstallableSite; the generic base supplies everything.
 */
using Zallabex.TrainingApp.Domain.SitePlanner;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    internal sealed class SiteSelectionView : InstallableSiteSelectionViewBase<InstallableSite>
    {
    }
}
