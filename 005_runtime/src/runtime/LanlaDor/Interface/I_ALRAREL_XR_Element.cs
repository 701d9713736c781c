/*
 * Base contract that every interface here except I_ALRAREL_XR_Origin extends. It provides enable
 * and active toggles and access to the element's GameObject and Transform.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_Element
    {
        public void Enable(bool enable);
        public void SetActive(bool active);
        public GameObject GetGameObject();
        public Transform GetTransform();
        public bool IsActive();
    }
}
