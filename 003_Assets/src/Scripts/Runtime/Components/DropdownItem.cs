/*
 * Gives the HoverToggleItemBase hooks empty bodies, so the item adds no awake, reset or style
 * logic of its own; RequireComponent keeps a ToggleColorStyle beside it.
 */
using Zallabex.ALRAREL.StyleComponents;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(ToggleColorStyle))]
    public sealed class DropdownItem : HoverToggleItemBase
    {
        protected override void OnAwake()
        {
        }

        protected override void OnReset()
        {
        }

        protected override void UpdateStyle(HoverToggle toggle)
        {
        }
    }
}
