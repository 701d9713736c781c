/*
 * Keeps one float value, bounded by a minimum and maximum, in sync across a Unity Slider, an
 * optional numeric input field and a float event. SetupUI must run first: it finds the child
 * label, Slider and input field and wires their callbacks. InitializeUI then pushes the serialized
 * settings into those components. Dragging the slider and typing a number both set the Slider's
 * value, and so does scrolling when it moves the value. The Slider's onValueChanged callback
 * stores the value, raises _onValueChanged and rewrites the input field text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Globalization;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    public class ALRAREL_Slider : ALRAREL_Element, I_ALRAREL_Slider, IScrollHandler
    {
        [SerializeField] private string _label = "Slider";
        [SerializeField] private string _unit = "";
        [SerializeField] private float _min = 0;
        [SerializeField] private float _max = 1f;
        /// <summary>
        /// Amount added or subtracted per scroll notch in OnScroll. Dragging is not snapped to it,
        /// because SetupUI turns off wholeNumbers and nothing else rounds the value.
        /// </summary>
        [SerializeField] private float _stepSize = 0.1f;

        [SerializeField] private bool _showValue = false;
        /// <summary>
        /// Maximum number of fractional digits shown in the input field. Trailing zeros are dropped
        /// by the '#' format.
        /// </summary>
        [SerializeField] private int _valueDecimals = 2;
        /// <summary>
        /// Mirror of the Slider's value. A value typed in the inspector may lie outside the range
        /// until InitializeUI clamps it.
        /// </summary>
        [SerializeField] private float _currentValue;

        [SerializeField] private Events.UnityEventFloat _onValueChanged;

        private I_ALRAREL_Text _labelComponent;
        private Slider _slider;
        private I_ALRAREL_InputField _inputFieldComponent;

        /* PUBLIC METHODS */
        public override void SetupUI()
        {
            // Passing true also searches inactive children, so the input field is still found
            // after SetShowValue(false) has hidden it.
            _labelComponent = gameObject.GetComponentInChildren<ALRAREL_Text>(true);
            _slider = gameObject.GetComponentInChildren<Slider>(true);
            _inputFieldComponent = gameObject.GetComponentInChildren<ALRAREL_InputField>(true);

            // Old handlers are cleared before new ones are added, so calling SetupUI again does
            // not stack duplicate callbacks.
            _inputFieldComponent.RemoveAllListeners();
            // Scrolling over the input field steps the value exactly as scrolling over the slider
            // itself does.
            _inputFieldComponent.AddListenerOnScroll(pointerData => { OnScroll(pointerData); });
            _inputFieldComponent.AddListener(valueString => { OnInputFieldChanged(valueString); });
            
            _slider.wholeNumbers = false;
            _slider.onValueChanged.RemoveAllListeners();
            _slider.onValueChanged.AddListener((float value) => { OnValueChanged(value); });
        }

        /// <summary>
        /// Unity calls this in the editor when inspector fields change. Before SetupUI has run, the
        /// component references are null, so only the fields are normalised and the label, value
        /// text and layout are left untouched.
        /// </summary>
        public void OnValidate()
        {
            InitializeUI();
        }

        public override void InitializeUI()
        {
            if (_min > _max)
            {
                Debug.LogWarning("ALRAREL_Slider: Min > Max! Switching values...");
                var temp = _min;
                _min = _max;
                _max = temp;
            }

            // Passing false skips the notifying clamp inside SetMinimum and SetMaximum, so the
            // single silent SetValue below does the clamping. Example: min 0, max 1 and current 3
            // become 1 with no event raised.
            SetMinimum(_min, false);
            SetMaximum(_max, false);
            SetValue(_currentValue, true);
            SetShowValue(_showValue);
            SetLabel(_label);
            SetUnit(_unit);
            SetDecimals(_valueDecimals);

            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        public float GetValue()
        {
            return _currentValue;
        }

        /// <summary>
        /// Clamps to _min/_max first. With ignoreListeners true, SetValueWithoutNotify updates the
        /// Slider and _onValueChanged is not raised. With false, assigning value makes the Slider
        /// raise onValueChanged, but only if the value really changed, and that reaches
        /// OnValueChanged.
        /// </summary>
        public void SetValue(float value, bool ignoreListeners = false)
        {
            value = Mathf.Clamp(value, _min, _max);
            _currentValue = value;

            if (_slider != null)
            {
                if (ignoreListeners)
                {
                    _slider.SetValueWithoutNotify(value);
                }
                else
                {

                    _slider.value = value;
                }
                // Read back because the Slider also clamps against its own minValue/maxValue,
                // which SetMinimum and SetMaximum keep equal to _min and _max.
                _currentValue = _slider.value;
            }

            UpdateValueText();
        }

        /* ### LISTEN INPUTFIELD AND UPDATE SLIDER ### */
        private void OnInputFieldChanged(string valueString)
        {
            // Invariant culture makes "0.5" parse the same in every locale. Text that does not
            // parse, such as "" or "-", is ignored and the field keeps what was typed. Assigning
            // value clamps the number, and when it changes, OnValueChanged rewrites the field with
            // the formatted result.
            if (float.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                _slider.value = value;
            }
        }

        /* ### LISTEN SLIDER AND UPDATE INPUTFIELD ### */
        private void OnValueChanged(float value)
        {
            // Every change made through the Slider's own value setter, whether from dragging,
            // typing or scrolling, passes through here and is turned into _currentValue and the
            // public event.
            _currentValue = value;
            _onValueChanged.Invoke(value);

            UpdateValueText();
        }

        private void UpdateValueText()
        {
            // Cancel if no text component attached
            if (_inputFieldComponent == null)
            {
                return;
            }

            // Create string, e.g., '0.##' or '0.#####'
            // InvariantCulture = force '.' as decimal sepereator, not ','
            var decimalString = new string('#', _valueDecimals);
            
            if (_inputFieldComponent != null)
            {
                // Formats the Slider's value rather than _currentValue. With 2 decimals, 0.456
                // shows as "0.46" and 0.5 as "0.5".
                string valueString = _slider.value.ToString("0." + decimalString, CultureInfo.InvariantCulture);
                _inputFieldComponent.SetInput(valueString);
            }
        }

        public void AddListener(UnityAction<float> action)
        {
            _onValueChanged.AddListener(action);
        }

        public override void SetColors(SchemeType scheme)
        {
            // The first Image found under the Slider is treated as the track.
            _slider.GetComponentInChildren<Image>().color = GetTrackColor(scheme);
            _slider.colors = GetHandleColors(scheme);
        }

        public override void SetFonts()
        {
            if (_labelComponent != null)
            {
                _labelComponent.SetFont(FontType.BODY1, FontColor.SECONDARY);
            }
        }

        /* INTERNAL */
        private ColorBlock GetHandleColors(SchemeType schemeType)
        {
            var colorBlock = new ColorBlock();
            colorBlock.normalColor = (schemeType == SchemeType.LIGHT) ? Colors.UI5_Light : Colors.UI5_Dark;
            colorBlock.highlightedColor = (schemeType == SchemeType.LIGHT) ? Colors.UI2_Light : Colors.UI2_Dark;
            colorBlock.pressedColor = (schemeType == SchemeType.LIGHT) ? Colors.UI3_Light : Colors.UI3_Dark;
            // Selected matches normal, so the handle does not keep its highlight after it has been
            // clicked.
            colorBlock.selectedColor = colorBlock.normalColor;
            colorBlock.disabledColor = (schemeType == SchemeType.LIGHT) ? Colors.UI6_Light : Colors.UI6_Dark; 
            colorBlock.colorMultiplier = 1f;
            return colorBlock;
        }

        private Color GetTrackColor(SchemeType schemeType)
        {
            var color = (schemeType == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            color.a = Colors.Opacity6;
            return color;
        }

        public void SetLabel(string label)
        {
            Ensure.ArgumentNotNull(label, nameof(label));
            _label = label;
            UpdateLabel();
        }

        public void SetStepsize(float stepsize)
        {
            // The absolute value is taken so that a negative step cannot reverse the scroll
            // direction.
            _stepSize = Mathf.Abs(stepsize);
        }

        private void UpdateLabel()
        {
            if (_labelComponent != null)
            {
                // Example: label "Speed" with unit "m/s" gives "Speed [m/s]". An empty unit gives
                // just "Speed".
                string labelCombined = _label + " [" + _unit + "]";
                string labelText = (_unit != "") ? labelCombined : _label;
                _labelComponent.SetText(labelText);
            }
        }

        public void SetUnit(string unit)
        {
            Ensure.ArgumentNotNull(unit, nameof(unit));
            _unit = unit;
            UpdateLabel();
        }

        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _onValueChanged.RemoveAllListeners();
        }

        public void SetMinimum(float minValue, bool clampCurrentValue = true)
        {
            _min = minValue;
            if (_slider != null)
            {
                _slider.minValue = _min;
            }
            // The value is only adjusted when clamping was requested. It goes through the
            // notifying path, so listeners learn about the new value.
            if (_currentValue < minValue & clampCurrentValue)
            {
                Debug.LogWarning(string.Format("ALRAREL Slider - Minimum value is below current value. Adjusting current to '{0}'", minValue));
                SetValue(minValue, false);
            }
        }

        public void SetMaximum(float maxValue, bool clampCurrentValue = true)
        {
            _max = maxValue;
            if (_slider != null)
            {
                _slider.maxValue = _max;
            }
            if (_currentValue > maxValue & clampCurrentValue)
            {
                Debug.LogWarning(string.Format("ALRAREL Slider - Maximum value is below current value. Adjusting current to '{0}'", maxValue));
                SetValue(maxValue, false);
            }
        }

        public void SetShowValue(bool showValue)
        {
            _showValue = showValue;
            if(_inputFieldComponent != null)
            {
                _inputFieldComponent.SetActive(_showValue);
            }
        }

        public void SetDecimals(int decimals)
        {
            // A negative count is made positive, so the repeated '#' string can still be built.
            _valueDecimals = Mathf.Abs(decimals);
            UpdateValueText();
        }

        public float GetMinimum()
        {
            return _min;
        }

        public float GetMaximum()
        {
            return _max;
        }

        public void OnScroll(PointerEventData eventData)
        {
            var scroll = eventData.scrollDelta;
            // A zero delta is ignored.
            if (scroll.magnitude != 0f)
            {
                // A positive y steps up. Any other delta, including a horizontal-only scroll,
                // steps down. Example: current 0.5, step 0.1, scroll up gives 0.6. At max 1.0 the
                // value clamps back to 1.0 and raises no event.
                var step = scroll.y > 0f;
                var stepSize = step ? _stepSize : -_stepSize;
                var newValue = _currentValue + stepSize;
                SetValue(newValue);
            }
        }
    }
}
