/*
 * Flips the sibling virtual toggle as soon as a pointer goes down on this UI element, not when it
 * is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <inheritdoc cref="IPointerDownHandler"/>
    [RequireComponent(typeof(RectTransform), typeof(VirtualToggle))]
    public sealed class VirtualToggleTouchController : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Set in Awake, before any pointer event can reach this component.
        /// </summary>
        private VirtualToggle _toggle;

        /// <inheritdoc cref="IPointerDownHandler.OnPointerDown"/>
        public void OnPointerDown(PointerEventData eventData)
            => _toggle.SwitchToggle();

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
            => _toggle = GetComponent<VirtualToggle>();
    }
}
