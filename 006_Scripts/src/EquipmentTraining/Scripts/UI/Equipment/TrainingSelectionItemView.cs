using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The training selection item view.
    /// </summary>
    public sealed class TrainingSelectionItemView : ContentEntitySelectionItemView<Training>
    {
    }
}
