/*
 * Declares a tooltip contract that shows an Info at a given RectTransform, or hides it.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_ToolTip : I_ALRAREL_Element
    {
        void SetInfoAndShow(RectTransform rectTransform, ALRAREL_ToolTip.Info toolTipInfo);
        void Hide();
    }
}
