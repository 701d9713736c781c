/*
 * Declares the pane contract on top of the shared element interface: a minimum-size query,
 * collapse settings, and registration of callbacks that take a bool.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ALRAREL
{
    public interface I_ALRAREL_Pane : I_ALRAREL_Element
    {
        Vector2 GetMinimumSize();
        /// <summary>
        /// The ignoreListeners flag is optional and defaults to false.
        /// </summary>
        void SetCollapsed(bool collapsed, bool ignoreListeners = false);
        void SetCollapseType(ALRAREL_Pane.CollapseType collapseType);
        void SetFixedToPreferredSize(bool value);
        void AddListener(UnityAction<bool> action);
    }
}
