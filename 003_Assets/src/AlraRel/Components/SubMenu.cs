/*
 * Fades a menu panel in or out over 0.4 seconds through its CanvasGroup. Awake starts the panel
 * hidden and not blocking raycasts. Show and Hide each start a fade coroutine and set raycast
 * blocking at once, so the panel starts or stops taking input before the fade ends.
 */
using System.Collections;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class SubMenu : MonoBehaviour
    {
        private CanvasGroup _canvasGroup;

        public void Show()
        {
            StartCoroutine(FadeAsync(1f, 0.4f));
            _canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            StartCoroutine(FadeAsync(0f, 0.4f));
            _canvasGroup.blocksRaycasts = false;
        }

        #region UnityMessages

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _canvasGroup.blocksRaycasts = false;
        }

        #endregion

        #region ManagedMethods

        private IEnumerator FadeAsync(float to, float duration)
        {
            var distance = to - _canvasGroup.alpha;
            // Step is alpha per second. A fade from 0 to 1 over 0.4 s gives 2.5 per second, so at
            // 60 fps each frame adds about 0.042.
            var step = distance / duration;
            // Picks the stop test by direction: a fade down runs while alpha is above the target,
            // a fade up while it is below. If alpha already equals the target the loop never runs.
            var check = distance < 0f ? new System.Func<float, bool>(c => c > to) : new System.Func<float, bool>(i => i < to);

            var alpha = _canvasGroup.alpha;
            while (check(alpha))
            {
                yield return null;
                // Writes the alpha reached so far and then advances it, so each applied value
                // trails by one step; the final line snaps to the exact target.
                _canvasGroup.alpha  = alpha;
                alpha += step * Time.deltaTime;
            }
            _canvasGroup.alpha = to;
        }

        #endregion
    }
}
