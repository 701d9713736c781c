/*
 * Forwards Unity's child-change callback to a serialized event that passes this GameObject and its
 * child count, so listeners added or removed through the two methods hear about changes to its
 * children.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public class ALRAREL_XR_ChildObserver : ALRAREL_XR_Element, I_ALRAREL_XR_ChildObserver
    {
        [SerializeField]
        private UnityEvent<GameObject, int> OnChildrenChanged = new UnityEvent<GameObject, int>();

        public void AddListenerOnChildrenChanged(UnityAction<GameObject, int> action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            OnChildrenChanged.AddListener(action);
        }

        public void RemoveListenerOnChildrenChanged(UnityAction<GameObject, int> action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            OnChildrenChanged.RemoveListener(action);
        }

        // This is an automatically called Unity method
        private void OnTransformChildrenChanged()
        {
            // childCount is read after the change and counts only direct children, so adding one
            // child to a transform with two passes 3.
            OnChildrenChanged.Invoke(gameObject, transform.childCount);
        }
    }
}
