/*
 * Selection list view bound to installable products.
 */
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.UI.Equipment
{
    internal sealed class ProductSelectionView : InstallableEntitySelectionViewBase<InstallableProduct> { }
}
