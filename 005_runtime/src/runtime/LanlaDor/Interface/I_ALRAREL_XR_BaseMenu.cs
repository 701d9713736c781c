/*
 * Contract for a menu element that exposes open and close events through paired add and remove
 * methods taking parameterless UnityActions.
 */
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_BaseMenu : I_ALRAREL_XR_Element
    {
        public void AddListenerOnOpen(UnityAction action);
        public void AddListenerOnClose(UnityAction action);

        public void RemoveListenerOnOpen(UnityAction action);
        public void RemoveListenerOnClose(UnityAction action);
    }
}
