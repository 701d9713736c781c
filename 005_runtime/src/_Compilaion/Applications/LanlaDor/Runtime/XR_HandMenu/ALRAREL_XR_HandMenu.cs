using UnityEngine;

namespace ALRAREL
{
    /// <summary>
    /// A menu held at the hand: open while it is active, showing the content it is given.
    /// </summary>
    public class ALRAREL_XR_HandMenu : ALRAREL_XR_BaseMenu, I_ALRAREL_XR_HandMenu
    {
        private void OnEnable()
        {
            _onOpen.Invoke();
        }

        private void OnDisable()
        {
            _onClose.Invoke();
        }

        public void SetContent(GameObject content)
        {
            Ensure.ArgumentNotNull(content, nameof(content));
            content.transform.SetParent(transform, false);
        }
    }
}
