/*
 * Template for the per-state colours of a selectable control. The internal properties wrap
 * protected abstract getters: subclasses decide where the colours come from, while readers inside
 * the assembly always see the same four properties.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    public abstract class SelectableStyleSettingsBase : StyleSettingsBase
    {
        protected abstract Color GetDisabledColor();
        protected abstract Color GetHoverColor();
        protected abstract Color GetIdleColor();
        protected abstract Color GetOnPressColor();

        /// <summary>
        /// Recomputed on each read through the matching abstract getter.
        /// </summary>
        internal Color DisabledColor
        {
            get { return GetDisabledColor(); }
        }

        internal Color HoverColor
        {
            get { return GetHoverColor(); }
        }

        internal Color IdleColor
        {
            get { return GetIdleColor(); }
        }


        internal Color OnPressColor
        {
            get { return GetOnPressColor(); }
        }
    }
}
