using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// Base of the ALRAREL XR components: enabling, activating and reaching their GameObject. Subclasses keep their own Awake/Start.
    /// </summary>
    public abstract class ALRAREL_XR_Element : MonoBehaviour, I_ALRAREL_XR_Element
    {
        public void Enable(bool enable) => enabled = enable;
        public void SetActive(bool active) => gameObject.SetActive(active);
        public bool IsActive() => gameObject.activeSelf;
        public GameObject GetGameObject() => gameObject;
        public Transform GetTransform() => transform;
    }
}
