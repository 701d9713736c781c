/*
 * Mirrors a TMP_InputField found on or below this object: each text change it raises updates the
 * stored input and, unless suppressed, reaches the change listeners, while end-edit and scroll
 * events go to their own listeners. SetupUI (run from Awake) hooks the TMP field, and InitializeUI
 * (run from Start) pushes the serialized text and the interactable state into it; before SetupUI
 * the setters only store values. SetInput can write text silently through a flag that the change
 * handler reads during the assignment. Label, placeholder, unit, size and outline settings are
 * only stored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    /// <summary>
    /// Text input on a TMP_InputField below it: its edits and scrolls go to the listeners, its text shows the input.
    /// </summary>
    public class ALRAREL_InputField : ALRAREL_Element, I_ALRAREL_InputField, IScrollHandler
    {
        /// <summary>
        /// SetCustomLineColor also picks CUSTOM, so a custom colour takes effect without a separate
        /// SetLineColor call.
        /// </summary>
        public enum OutlineColor
        {
            DEFAULT,
            CUSTOM
        }

        /// <summary>
        /// Kept in step with the TMP field on every value change, so GetInput returns typed text
        /// before editing ends.
        /// </summary>
        [SerializeField] private string _input = "";
        [SerializeField] private string _name = "";
        [SerializeField] private string _placeholder = "";
        [SerializeField] private string _unit = "";
        [SerializeField] private bool _disabled;
        [SerializeField] private bool _readonly;
        [SerializeField] private bool _condensed;
        [SerializeField] private bool _multiline;
        [SerializeField] private bool _showClearButton;
        [SerializeField] private int _overrideHeight;
        [SerializeField] private int _maxCharacters;
        [SerializeField] private OutlineColor _lineColor;
        [SerializeField] private Color _customLineColor;

        private readonly Events.UnityEventString _changeEvent = new Events.UnityEventString();
        private readonly Events.UnityEventString _endEditEvent = new Events.UnityEventString();
        private readonly Events.UnityEventPointerData _scrollEvent = new Events.UnityEventPointerData();
        private TMP_InputField _inputField;
        /// <summary>
        /// True only while SetInput assigns text with ignoreListeners set.
        /// </summary>
        private bool _ignoreListeners;

        public override void SetupUI()
        {
            // The true argument also finds an inactive TMP field; the handlers added here are
            // never removed, so RemoveAllListeners leaves the mirroring of _input working.
            _inputField = GetComponentInChildren<TMP_InputField>(true);
            _inputField.onValueChanged.AddListener(text =>
            {
                _input = text;
                if (!_ignoreListeners) _changeEvent.Invoke(text);
            });
            _inputField.onEndEdit.AddListener(text => _endEditEvent.Invoke(text));
        }

        public override void InitializeUI()
        {
            // Applies the inspector text without notifying change listeners, then reapplies the
            // disabled and read-only state.
            SetInput(_input, true);
            SetDisabled(_disabled);
        }

        /// <summary>
        /// With no TMP field yet, only _input is stored and InitializeUI applies it later. The flag
        /// is reset right after the assignment so later edits notify again. With submit, end-edit
        /// listeners fire even when change listeners were silenced: SetInput("5", true, true) tells
        /// only the end-edit listeners about "5".
        /// </summary>
        public void SetInput(string text, bool ignoreListeners = false, bool submit = false)
        {
            Ensure.ArgumentNotNull(text, nameof(text));
            _input = text;
            if (_inputField != null)
            {
                _ignoreListeners = ignoreListeners;
                _inputField.text = text;
                _ignoreListeners = false;
            }
            if (submit) _endEditEvent.Invoke(text);
        }

        public string GetInput() => _input;
        /// <summary>
        /// Not silenced, so change listeners hear of the cleared text.
        /// </summary>
        public void ClearInput() => SetInput("");

        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;
            // Interactable only when neither disabled nor read-only; for example, enabled but
            // read-only gives false.
            if (_inputField != null) _inputField.interactable = !_disabled && !_readonly;
        }

        public void SetReadonly(bool readOnly)
        {
            _readonly = readOnly;
            SetDisabled(_disabled);
        }

        public bool IsFocused() => _inputField != null && _inputField.isFocused;

        public void SetFocused(bool focused)
        {
            if (focused) _inputField.ActivateInputField();
            else _inputField.DeactivateInputField();
        }

        public void AddListener(UnityAction<string> action) => _changeEvent.AddListener(action);
        public void AddListenerOnEndEdit(UnityAction<string> action) => _endEditEvent.AddListener(action);
        public void AddListenerOnScroll(UnityAction<PointerEventData> action) => _scrollEvent.AddListener(action);
        /// <summary>
        /// The event system calls this when the pointer scrolls over this object, as IScrollHandler
        /// requires.
        /// </summary>
        public void OnScroll(PointerEventData eventData) => _scrollEvent.Invoke(eventData);

        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _changeEvent.RemoveAllListeners();
            _endEditEvent.RemoveAllListeners();
            _scrollEvent.RemoveAllListeners();
        }

        // The field's settings that its prefab shows (label, placeholder, unit, outline, sizes) are kept for it.
        public string GetName() => _name;
        public string GetPlaceholder() => _placeholder;
        public Color GetCustomLineColor() => _customLineColor;
        public OutlineColor GetLineColor() => _lineColor;
        public void SetName(string text) => _name = text;
        public void SetPlaceholder(string text) => _placeholder = text;
        public void SetUnit(string unit) => _unit = unit;
        public void SetCondensed(bool condensed) => _condensed = condensed;
        public void SetMultiline(bool multiline) => _multiline = multiline;
        public void SetOverrideHeight(int height) => _overrideHeight = height;
        public void SetMaxCharacters(int maxCharacters) => _maxCharacters = maxCharacters;
        public void SetShowClearButton(bool show) => _showClearButton = show;
        public void SetLineColor(OutlineColor color) => _lineColor = color;

        public void SetCustomLineColor(Color color)
        {
            _customLineColor = color;
            _lineColor = OutlineColor.CUSTOM;
        }
    }
}
