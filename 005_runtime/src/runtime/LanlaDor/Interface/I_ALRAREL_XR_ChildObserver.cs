/*
 * Contract for an element that reports changes to its children, passing each listener a GameObject
 * and an int.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_ChildObserver : I_ALRAREL_XR_Element
    {
        public void AddListenerOnChildrenChanged(UnityAction<GameObject, int> action);
        public void RemoveListenerOnChildrenChanged(UnityAction<GameObject, int> action);
    }
}
