/*
 * Shows a tooltip with the slider's value as a whole percentage while the pointer is over the
 * slider or dragging it. The pointer handlers switch the tooltip canvas alpha between 0 and 1. A
 * dragging flag keeps the tooltip visible if the pointer leaves during a drag, and the slider's
 * value-changed event keeps the text current.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(Slider))]
    public sealed class SliderControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]        private CanvasGroup _canvas        = null;
        [SerializeField]        private TMPro.TMP_Text _toolTipText       = null;
        private                 Slider              _slider        = null;
        /// <summary>
        /// True between pointer down and pointer up, so OnPointerExit keeps the tooltip visible
        /// during a drag.
        /// </summary>
        private                 bool                _dragging      = false;

        #region UnityMessages

        private void Awake()
        {
            _slider = GetComponent<Slider>();
            _canvas.alpha = 0f;

            // Fills the text once before subscribing, so it is correct before the first change.
            UpdateToolTip(_slider.value);
            _slider.onValueChanged.AddListener(UpdateToolTip);
        }

        #endregion

        #region ManagedMethods

        public void OnPointerDown(PointerEventData eventData)
        {
            _canvas.alpha = 1f;
            _dragging = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Hides the tooltip even if the pointer is still over the slider; it shows again on
            // the next pointer enter.
            _canvas.alpha = 0f;
            _dragging = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _canvas.alpha = 1f;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _canvas.alpha = _dragging ? 1f : 0f;
        }

        private void UpdateToolTip(float value)
        {
            // Scales a 0 to 1 value to a percentage and rounds it, so 0.456 becomes 46. RoundToInt
            // rounds halves to even, so 0.125 gives 12.
            _toolTipText.text = Mathf.RoundToInt(value * 100).ToString();
        }
        #endregion
    }
}
