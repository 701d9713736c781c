/*
 * Base for an input field that keeps a focus state, a lock flag and the last value reported to
 * ValueChanged. It hands the text display to an InputFieldValueBase found among its children on
 * rewire. Setting Value writes the text and reports it. ToggleState switches between focused and
 * idle unless the field is locked. Each real state change goes to OnApplyState, and revalidation
 * applies the current state again.
 */
using System;
using Zallabex.Common;
using JetBrains.Annotations;

namespace Zallabex.ALRAREL.Components
{
    /// <summary> An input field: its value (shown by the value part among its children), focus state and lock. </summary>
    public abstract class InputFieldBase : InvalidableBase
    {
        private InputFieldValueBase _value;
        private InputFieldState _state;
        private bool _locked;
        private string _reported;

        public event Action<string> ValueChanged;

        public bool Locked
        {
            get => _locked;
            set
            {
                _locked = value;
                // Locking drops focus first, and ToggleState refuses to focus while locked, so a
                // locked field is never left focused.
                if (value) Unfocus();
                OnSetLocked(value);
            }
        }

        [CanBeNull]
        public string Value
        {
            get => GetInputValue();
            set
            {
                // Null or empty input clears through ClearInput, which subclasses may override,
                // instead of writing the text.
                if (string.IsNullOrEmpty(value))
                {
                    ClearInput();
                    return;
                }
                SetInputText(value);
                UpdateState(value);
            }
        }

        public bool Visible
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }

        [CanBeNull]
        protected abstract string GetInputValue();

        protected virtual void ClearInput()
        {
            SetInputText(string.Empty);
            // Reports what the field reads back after clearing, which need not be an empty string.
            UpdateState(GetInputValue());
        }

        protected virtual void OnApplyState(InputFieldState state)
        {
        }

        protected virtual void OnFocused()
        {
        }

        protected override void OnRevalidate()
        {
            OnApplyState(_state);
        }

        protected override void OnRewire()
        {
            _value = GetComponentInChildren<InputFieldValueBase>(true);
        }

        protected virtual void OnSetLocked(bool locked)
        {
        }

        protected void SetInputText([CanBeNull] string text)
        {
            // If rewire found no value part, writing text does nothing.
            if (_value != null) _value.Text = text;
        }

        protected void ToggleState()
        {
            if (_state == InputFieldState.Focused)
            {
                Unfocus();
            }
            else if (!_locked)
            {
                SetState(InputFieldState.Focused);
                OnFocused();
            }
        }

        protected void Unfocus()
        {
            SetState(InputFieldState.Idle);
        }

        /// <summary> Reports a changed value to the listeners. </summary>
        protected void UpdateState([CanBeNull] string value)
        {
            // Notifies only when the value differs from the last one reported. Nothing has been
            // reported at first, so an initial null value raises no event.
            if (value == _reported) return;
            _reported = value;
            ValueChanged?.Invoke(value);
        }

        private void SetState(InputFieldState state)
        {
            if (_state == state) return;
            _state = state;
            OnApplyState(state);
        }
    }
}
