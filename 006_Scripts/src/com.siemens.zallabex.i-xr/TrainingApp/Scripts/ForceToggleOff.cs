using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a behaviour which can unsets a <see cref="Toggle" />'s state.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public sealed class ForceToggleOff : MonoBehaviour
    {
        private Coroutine _coroutine;
        
        /// <summary>
        ///     The <see cref="Toggle" /> reference.
        /// </summary>
        private Toggle _toggle;

        /// <summary>
        ///     Called when the behaviour becomes enabled and active.
        /// </summary>
        private void Awake()
        {
            _toggle = this.GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(this.TrackToggle);
        }

        /// <summary>
        ///     Handles toggle's on value changed events.
        /// </summary>
        /// <param name="state">The applied state.</param>
        private void TrackToggle(bool state)
        {
            // Any pending reset is cancelled on every change, so only the latest switch-on is
            // counted.
            if (!(_coroutine is null))
            {
                this.StopCoroutine(_coroutine);
                _coroutine = null;
            }

            // Only switching on schedules a reset. Switching off just cancels a pending one.
            if (state)
            {
                _coroutine = this.StartCoroutine(this.ToggleOffRoutine());
            }
        }

        private IEnumerator ToggleOffRoutine()
        {
            // With a delay of zero or less there is no yield, so the toggle is reset synchronously
            // inside the same value-changed callback.
            if(_delay > 0)
                yield return new WaitForSeconds(_delay);
            
            // The handle is cleared before isOn is set. Setting isOn raises onValueChanged, which
            // would otherwise stop this coroutine.
            _coroutine = null;
            _toggle.isOn = false;
        }

        /// <summary>
        ///     The delay useed when toggling the toggle off.
        /// </summary>
        [SerializeField] private float _delay = 0.5f;
    }
}
