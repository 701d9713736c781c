/*
 * Menu shown on a hand that accepts a content GameObject.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_HandMenu : I_ALRAREL_XR_BaseMenu
    {
        public void SetContent(GameObject content);
    }
}
