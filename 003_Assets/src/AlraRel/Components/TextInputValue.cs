/*
 * Wraps a legacy Unity InputField as a text value. Text changes go to the base value-change path,
 * and FocusLost is raised when an edit ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(InputField))]
    internal sealed class TextInputValue : InputFieldValueBase<InputField>
    {
        internal event Action FocusLost;

        internal void Focus()
        {
            Field.Select();
        }

        internal void SetLocked(bool locked)
        {
            // Locking makes the field non-interactable, which also stops the user from editing it.
            Field.interactable = !locked;
        }

        /// <summary>
        /// Empty text counts as having no value.
        /// </summary>
        protected override bool HasValue() => !string.IsNullOrEmpty(Field.text);

        protected override void OnWire()
        {
            base.OnWire();

            Field.onValueChanged.AddListener(TrackInputValue);
            // onEndEdit fires both on submit and when the field is deselected, so FocusLost is
            // raised in both cases.
            Field.onEndEdit.AddListener(TrackFocusLost);
        }

        private void OnFocusLost()
        {
            FocusLost?.Invoke();
        }

        #region StateTransitions

        protected override string GetText()
        {
            return Field.text;
        }

        protected override void SetText(string value)
        {
            Field.text = value;
        }

        #endregion

        #region Events

        private void TrackInputValue(string newValue)
        {
            OnValueChanged(newValue);
        }

        private void TrackFocusLost(string currentValue)
        {
            OnFocusLost();
        }

        #endregion
    }
}
