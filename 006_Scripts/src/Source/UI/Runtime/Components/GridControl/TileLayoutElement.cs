using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// The layout element of a tile in a content grid.
    /// </summary>
    public sealed class TileLayoutElement : LayoutElement
    {
    }
}
