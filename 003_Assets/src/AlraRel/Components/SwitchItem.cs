/*
 * Styles a switch item's text with the alternative face whenever its toggle is on or hovered;
 * OnReset finds the text style among the item's children.
 */
using Zallabex.ALRAREL.StyleComponents;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    public sealed class SwitchItem : HoverToggleItemBase
    {
        [SerializeField,
         Tooltip("The conditional text style base controlling the face of the item.")]      private ConditionalTextStyleBase   _textStyle       = null;

        protected override void OnAwake()
        {
        }

        protected override void OnReset()
        {
            _textStyle = GetComponentInChildren<ConditionalTextStyleBase>();
        }

        protected override void UpdateStyle(HoverToggle toggle)
        {
            _textStyle.UseAlternativeStyle(IsActive(toggle));
        }

        private static bool IsActive([NotNull] HoverToggle toggle)
        {
            // True when on or hovered, so an unselected item also shows the alternative style
            // while the pointer is over it.
            return toggle.isOn || toggle.IsHover;
        }
    }
}
