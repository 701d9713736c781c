/*
 * Shows top and bottom fade objects on a scrollable box only where more content lies beyond the
 * visible area in that direction. Awake subscribes UpdateFades to the box's target-height event
 * and to scroll changes, then runs it once. UpdateFades reads the vertical scrollbar size and the
 * normalized position to set each fade.
 */
using Zallabex.ALRAREL;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// Controls a vertical fade indicator on a <see cref="ScrollableBox"/>.
    /// </summary>
    [RequireComponent(typeof(ScrollableBox))]
    public sealed class ScrollBoxFadeHandler : MonoBehaviour
    {
        [FormerlySerializedAs("fadeTop")]
        [SerializeField]
        [Tooltip("Optional fade component at the top of the scroll area.")]
        private GameObject _fadeTop;

        [FormerlySerializedAs("fadeBottom")]
        [SerializeField]
        [Tooltip("Optional fade component at the bottom of the scroll area.")]
        private GameObject _fadeBottom;

        private ScrollRect _scrollRect;

        private void Awake()
        {
            var box = GetComponentInChildren<ScrollableBox>();
            box.OnTargetHeightReached += UpdateFades;

            _scrollRect = box.ScrollRect;

            _scrollRect.onValueChanged.AddListener(_ => UpdateFades());

            box.OnTargetHeightReached += UpdateFades;

            UpdateFades();
        }

        private async void OnEnable()
        {
            // On each enable, the top fade is hidden once the frame ends, and it stays hidden
            // until the next UpdateFades call.
            await new WaitForEndOfFrame();
            if (_fadeTop != null)
            {
                _fadeTop.SetActive(false);
            }
        }

        private void UpdateFades()
        {
            // A scrollbar size of 1 means the viewport shows all the content, so neither fade is
            // needed.
            var hasAllContent = Mathf.Approximately(_scrollRect.verticalScrollbar.size, 1);
            var position = _scrollRect.verticalNormalizedPosition;
            // The normalized position runs from 1 at the top to 0 at the bottom, and the 0.01
            // margins count near-ends as ends; for example, 0.995 counts as the top.
            var isAtTop = hasAllContent || position >= 0.99f;
            var isAtBottom = hasAllContent || position <= 0.01f;
            if (_fadeBottom != null)
            {
                _fadeBottom.SetActive(!isAtBottom);
            }

            if (_fadeTop != null)
            {
                _fadeTop.SetActive(!isAtTop);
            }
        }
    }
}
