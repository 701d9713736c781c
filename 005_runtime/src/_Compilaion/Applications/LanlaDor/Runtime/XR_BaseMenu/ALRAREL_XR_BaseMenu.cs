using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    /// <summary>
    /// Represents the base class for a menu in the ALRAREL XR interaction system.
    /// </summary>
    public abstract class ALRAREL_XR_BaseMenu : ALRAREL_XR_Element, I_ALRAREL_XR_BaseMenu
    {
        /// <summary>
        /// Adds a listener for the OnOpen event.
        /// </summary>
        /// <param name="action">The action to be invoked when the OnOpen event occurs.</param>
        public void AddListenerOnOpen(UnityAction action)
        {
            // A null listener is rejected here before it reaches the event.
            Ensure.ArgumentNotNull(action, nameof(action));
            // Both events are created at declaration, so this does not depend on the inspector
            // having assigned them.
            _onOpen.AddListener(action);
        }

        /// <summary>
        /// Adds a listener for the OnClose event.
        /// </summary>
        /// <param name="action">The action to be invoked when the OnClose event occurs.</param>
        public void AddListenerOnClose(UnityAction action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            _onClose.AddListener(action);
        }

        /// <summary>
        /// Removes the specified action from the list of listeners for the OnOpen event.
        /// </summary>
        /// <param name="action">The action to be removed.</param>
        public void RemoveListenerOnOpen(UnityAction action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            // UnityEvent.RemoveListener only affects listeners added at runtime. Listeners
            // assigned in the inspector stay attached.
            _onOpen.RemoveListener(action);
        }

        /// <summary>
        /// Removes the specified action from the list of listeners for the OnClose event.
        /// </summary>
        /// <param name="action">The action to be removed.</param>
        public void RemoveListenerOnClose(UnityAction action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            _onClose.RemoveListener(action);
        }

        /// <summary>
        /// Event triggered when the menu is opened.
        /// </summary>
        [SerializeField]
        protected internal UnityEvent _onOpen = new UnityEvent();

        /// <summary>
        /// Event triggered when the menu is closed.
        /// </summary>
        [SerializeField]
        protected internal UnityEvent _onClose = new UnityEvent();
    }
}
