using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// The ALRAREL_XR_BlinkCanvas class represents a canvas that implements blink transition effect in ALRAREL.
    /// </summary>
    public class ALRAREL_XR_BlinkCanvas : ALRAREL_XR_Element, I_ALRAREL_XR_BlinkCanvas
    {
        /// <summary>
        /// The canvas and image must both be found in Awake. DoBlink uses them without a null
        /// check.
        /// </summary>
        private Canvas _canvas;
        private Image _image;
        /// <summary>
        /// Guards against overlapping blinks. It is cleared only at the end of DoBlink or in
        /// OnDisable.
        /// </summary>
        private bool _isBlinking = false;

        /// <summary>
        /// Method called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            _canvas = GetComponent<Canvas>();
            // Passing true also finds the image when its GameObject is inactive.
            _image = GetComponentInChildren<Image>(true);
            SetToDefault();
        }

        /// <summary>
        /// Method called when the object becomes disabled; running coroutines are stopped, so the blink state is reset.
        /// </summary>
        private void OnDisable()
        {
            // A stopped DoBlink never reaches its last line. Without this reset, every later Blink
            // call would be ignored.
            _isBlinking = false;
            SetToDefault();
        }

        /// <summary>
        /// Resets the canvas to its default state by disabling the canvas and setting the alpha of the image to 0.
        /// </summary>
        public void SetToDefault()
        {
            // SetToDefault is public and can be called before Awake, when both references are
            // still null.
            if (_canvas != null && _image != null)
            {
                _canvas.enabled = false;
                SetAlpha(_image, 0f);
            }
        }

        /// <summary>
        /// Sets the alpha value of the specified image.
        /// </summary>
        /// <param name="image">The image to modify.</param>
        /// <param name="alpha">The alpha value to set (between 0 and 1).</param>
        private void SetAlpha(Image image, float alpha)
        {
            // Clamped so callers can pass any value. The blink loops already stay within 0 to 1.
            alpha = Mathf.Clamp01(alpha);
            Color c = image.color;
            c.a = alpha;
            image.color = c;
        }

        /// <summary>
        /// Blinks the canvas with an optional action to perform while blinking and a specified time duration.
        /// </summary>
        /// <param name="actionWhileBlinking">The action to perform while blinking. Default is null.</param>
        /// <param name="timeInSec">The time duration in seconds for the blinking effect. Default is 0.12 seconds.</param>
        public void Blink(UnityAction actionWhileBlinking = null, float timeInSec = 0.12f)
        {
            // A call made while a blink is running is dropped, including its action.
            if (!_isBlinking)
            {
                StartCoroutine(DoBlink(actionWhileBlinking, timeInSec));
            }
        }

        /// <summary>
        /// Coroutine that performs the blink effect by gradually fading the canvas in and out over a specified time duration.
        /// Optionally, an action can be executed while the canvas is blinking.
        /// </summary>
        /// <param name="actionWhileBlinking">The action to perform while blinking.</param>
        /// <param name="timeInSec">The time duration in seconds for the blinking effect.</param>
        private IEnumerator DoBlink(UnityAction actionWhileBlinking, float timeInSec)
        {
            _isBlinking = true;

            _canvas.enabled = true;

            // Lerp to full opacity
            float lerpDuration = timeInSec / 2.0f; // Half the total time for fade in
            // Example: the default 0.12 s gives 0.06 s per fade, which is about 5 frames at 90
            // fps. With timeInSec at 0 or below, both loops are skipped and the action still runs
            // in the same frame.
            float timeElapsed = 0f;

            while (timeElapsed < lerpDuration)
            {
                // t is computed before time advances, so the first frame shows alpha 0 and the
                // loop never reaches exactly 1.
                float t = Mathf.Lerp(0f, 1f, timeElapsed / lerpDuration);
                timeElapsed += Time.deltaTime;

                SetAlpha(_image, t);
                yield return null;
            }

            // Forces full opacity, since the loop stops short of 1.
            SetAlpha(_image, 1f);
            // The elapsed time is reset so the fade out gets its own full half of the time.
            timeElapsed = 0f;

            // Optionally run action while canvas is completely blinking
            actionWhileBlinking?.Invoke();

            // Lerp back to zero opacity
            while (timeElapsed < lerpDuration)
            {
                float t = Mathf.Lerp(1f, 0f, timeElapsed / lerpDuration);
                timeElapsed += Time.deltaTime;

                SetAlpha(_image, t);
                yield return null;
            }

            SetAlpha(_image, 0f);

            _canvas.enabled = false;

            _isBlinking = false;
        }
    }
}
