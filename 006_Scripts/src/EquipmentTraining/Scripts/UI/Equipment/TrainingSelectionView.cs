using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The training selection view.
    /// </summary>
    internal sealed class TrainingSelectionView : 
        ContentEntitySelectionViewBase<InstallableProduct, Training>
    {
    }
}
