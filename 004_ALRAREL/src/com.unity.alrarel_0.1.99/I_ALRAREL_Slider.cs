/*
 * Declares a slider contract on top of the shared element interface, covering label, unit,
 * decimals, value, bounds, step size and float-value listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    /// <summary>
    /// Because it also extends Unity's IScrollHandler, every implementer must provide OnScroll, so
    /// the EventSystem can send it scroll events.
    /// </summary>
    public interface I_ALRAREL_Slider : I_ALRAREL_Element, IScrollHandler
    {
        void SetLabel(string label);
        void SetUnit(string unit);
        void SetDecimals(int decimals);
        void SetValue(float value, bool ignoreListeners = false);
        /// <summary>
        /// Both bound setters take an optional clampCurrentValue flag, which defaults to true.
        /// </summary>
        void SetMinimum(float minValue, bool clampCurrentValue = true);
        void SetMaximum(float maxValue, bool clampCurrentValue = true);
        void SetStepsize(float stepsize);
        void SetShowValue(bool showValue);
        float GetValue();
        float GetMinimum();
        float GetMaximum();
        void AddListener(UnityAction<float> action);
    }
}
