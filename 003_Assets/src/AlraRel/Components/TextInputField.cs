/*
 * Links an input field to its child text value component. Focusing the field focuses the text
 * input, and locking the field makes the text input non-interactable. When an edit ends the field
 * is unfocused, and each text change updates the field's state.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    public sealed class TextInputField : InputFieldBase
    {
        [ChildGameObjectsOnly, Required, SerializeField]    private TextInputValue      _input       = null;

        protected override string GetInputValue()
        {
            // Returns null when no text value component is assigned.
            if (!HasInput()) return null;

            return _input.Text;
        }

        protected override void OnFocused()
        {
            base.OnFocused();

            _input.Focus();
        }

        protected override void OnRewire()
        {
            base.OnRewire();

            // Unsubscribes first so that repeated rewiring does not add duplicate handlers.
            if ((object)_input != null)
            {
                _input.FocusLost -= TrackInputUnfocus;
                _input.ValueChanged -= TrackInputValue;
            }

            _input.FocusLost += TrackInputUnfocus;
            _input.ValueChanged += TrackInputValue;
        }

        protected override void OnSetLocked(bool locked)
        {
            base.OnSetLocked(locked);

            _input.SetLocked(locked);
        }

        /// <summary>
        /// The object cast skips Unity's overloaded null test, so a destroyed component that is
        /// still referenced counts as present.
        /// </summary>
        private bool HasInput() => (object)_input != null;

        private void TrackInputUnfocus()
        {
            Unfocus();
        }

        private void TrackInputValue(string newValue)
        {
            UpdateState(newValue);
        }
    }
}
