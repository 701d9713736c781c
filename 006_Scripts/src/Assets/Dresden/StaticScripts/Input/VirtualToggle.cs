using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Simple virtual toggle switched on and off by presses.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class VirtualToggle : MonoBehaviour
    {
        [SerializeField] private bool _isToggleOn;

        /// <summary>
        /// The toggle changed its state.
        /// </summary>
        internal event Action Changed;

        /// <summary>
        /// The toggle is about to switch to the given state; handlers may set the states of other toggles.
        /// </summary>
        internal event Action<VirtualToggle, bool> EffectsBeforeChange;

        internal bool IsToggleOn => _isToggleOn;

        internal void ChangeToggleState(bool isOn)
        {
            if (_isToggleOn == isOn) return;

            _isToggleOn = isOn;
            Changed?.Invoke();
        }

        internal void SwitchToggle()
        {
            var isOn = !_isToggleOn;
            EffectsBeforeChange?.Invoke(this, isOn);
            ChangeToggleState(isOn);
        }
    }
}
