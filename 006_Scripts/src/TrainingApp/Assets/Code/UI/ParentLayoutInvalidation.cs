using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Invalidates the layouts above this object after its size changed.
    /// </summary>
    public sealed class ParentLayoutInvalidation : MonoBehaviour
    {
        public void InvalidateParents()
        {
            foreach (var layout in GetComponentsInParent<IInvalidableLayout>(true))
                layout.InvalidateLayout();
        }
    }
}
