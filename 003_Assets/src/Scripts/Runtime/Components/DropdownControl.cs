/*
 * Builds a dropdown input on a ToggleGroup. AddItem clones the template under the popup, joins it
 * to the group and subscribes the caller's action and HandleItemSelection to its Selected event. A
 * selection stores the caption's translated text as the field value, shows it, updates the state
 * and unfocuses. OnApplyState passes every state to the arrow and popup, so Focused shows the
 * popup and turns the arrow, and Idle hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using Sirenix.OdinInspector;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable PossibleNullReferenceException

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(ToggleGroup))]
    public sealed class DropdownControl : InputFieldBase
    {
        /// <summary>
        /// Translated text of the last selected item, or null when nothing is selected;
        /// GetInputValue returns it as the field's value.
        /// </summary>
        private string _selected;

        [SerializeField, Tooltip("The arrow icon used to toggle the toggle popup with the items.")]
        private DropdownArrow _arrow;

        [SerializeField, Tooltip("The popup container for the generated dropdown items.")]
        private DropdownPopup _popup;

        [SerializeField, Tooltip("The template prefab for a single item.")]
        private DropdownItem _template;

        [SerializeField, Tooltip("The translations asset providing the currently selected language to retrieve the text from the selected item.")]
        private Translations _translations;

        [NotNull, ItemNotNull]
        public IEnumerable<DropdownItem> Items => _popup.transform.OfType<Transform>().Select(t => t.GetComponent<DropdownItem>()).Where(i => i != null);


        /// <summary>
        /// Adds an item to the dropdown.
        /// </summary>
        /// <param name="caption">The caption of the item.</param>
        /// <param name="onSelected">The action to be performed when the item is selected by the user.</param>
        [NotNull]
        public ISelectableItem AddItem([NotNull] IImmediateTranslations caption, [NotNull] Action onSelected)
        {
            if (caption == null) throw new ArgumentNullException(nameof(caption));
            if (onSelected == null) throw new ArgumentNullException(nameof(onSelected));
            var item = Instantiate(_template, _popup.transform);
            item.AssignGroup(GetComponent<ToggleGroup>());
            item.SetCaption(caption);
            item.Selected += onSelected;
            // The lambda captures the caption rather than its text, so translation happens at
            // selection time with the language current then.
            item.Selected += () => HandleItemSelection(caption);
            return item;
        }

        /// <summary>
        /// Removes all items from the dropdown.
        /// </summary>
        public void ClearItems()
        {
            _selected = null;
            // Remove all items from the popup.
            foreach (var transform in _popup.transform.OfType<Transform>().Select(t => t.gameObject).ToArray()) Destroy(transform);
            // Make sure we don't leave the toggle group in an invalid state.
            var toggleGroup = GetComponent<ToggleGroup>();
            // Lets the group stay with no toggle on after the clear, so the dropdown can sit with
            // nothing selected.
            toggleGroup.allowSwitchOff = true;
            // Resets everything.
            ClearInput();
        }

        protected override void ClearInput()
        {
            // _selected is cleared before the base clear runs, so GetInputValue already reports
            // null during it.
            _selected = null;
            var toggleGroup = GetComponent<ToggleGroup>();
            // The argument true asks the group to send value-changed callbacks for each toggle it
            // turns off.
            toggleGroup.SetAllTogglesOff(true);
            base.ClearInput();
        }

        protected override string GetInputValue() => _selected;

        protected override void OnApplyState(InputFieldState state)
        {
            base.OnApplyState(state);
            _arrow.SetState(state);
            _popup.SetState(state);
        }

        protected override void OnRewire()
        {
            base.OnRewire();
            // Make sure to remove event handlers first.
            var button = GetComponent<Button>();
            // Removing before adding keeps exactly one subscription however often OnRewire runs;
            // the arrow's Clicked event is handled the same way.
            button.onClick.RemoveListener(ToggleState);
            button.onClick.AddListener(ToggleState);
            _arrow.Clicked -= ToggleState;
            _arrow.Clicked += ToggleState;
        }

        protected override void OnSetLocked(bool locked)
        {
            base.OnSetLocked(locked);
            _arrow.SetLocked(locked);
        }

        private void Reset()
        {
            // Reset runs when the component is added or reset in the editor and fills the arrow
            // and popup from children.
            _arrow = GetComponentInChildren<DropdownArrow>();
            _popup = GetComponentInChildren<DropdownPopup>();
        }

        private void HandleItemSelection([NotNull] IImmediateTranslations caption)
        {
            // Needs _translations assigned; the caption's text in the current language becomes the
            // value, the input text and the state input.
            _selected = _translations.GetText(caption);
            SetInputText(_selected);
            UpdateState(_selected);
            Unfocus();
        }
    }
}
