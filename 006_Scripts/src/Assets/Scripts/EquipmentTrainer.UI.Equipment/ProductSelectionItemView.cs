/*
 * Selection list item view bound to installable products.
 */
using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.UI.Equipment
{
    public sealed class ProductSelectionItemView : InstallableEntitySelectionItemViewBase<InstallableProduct> { }
}
