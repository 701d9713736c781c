using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Layout-only element: it caches no components, so initialization only rebuilds the layout of
    /// its own rect.
    /// </summary>
    public class ALRAREL_ImageSegment : ALRAREL_Element, I_ALRAREL_ImageSegment
    {
        /// <summary>
        /// Sets up the element, setup is independent of the instance type.
        /// </summary>
        public override void SetupUI()
        {
            // Nothing to do
        }

        /// <summary>
        /// Initializes the UI element, initialization depends on the instance type.
        /// </summary>
        public override void InitializeUI()
        {
            // Force rebuild layout
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }
    }
}
