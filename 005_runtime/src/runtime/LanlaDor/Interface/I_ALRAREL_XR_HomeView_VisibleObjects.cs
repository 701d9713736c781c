using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// A HomeView have a parent empty GameObject with a collider and this component to set objects visible which should be always visible
    /// </summary>
    public interface I_ALRAREL_XR_HomeView_VisibleObjects : I_ALRAREL_XR_Element
    {
        /// <summary>
        /// Pair each add with a remove that passes the same GameObject reference.
        /// </summary>
        public void AddVisibleObject(GameObject obj);
        public void RemoveVisibleObject(GameObject obj);
    }
}
