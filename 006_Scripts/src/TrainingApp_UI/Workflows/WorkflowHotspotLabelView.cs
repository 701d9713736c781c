/*
 * Shows a hotspot's localized label beside it and fades it in and out through a CanvasGroup. Setup
 * resets the label to invisible and anchors it to the left or right edge of the hotspot. Toggle
 * fades it with DOTween, and once it is fully visible a coroutine hides it again after a delay.
 * ForceHide makes it invisible at once; the base hotspot view calls it when a label is destroyed
 * on recycling.
 */
using System.Collections;
using DG.Tweening;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{


    //==================================================================================================================
    /// <summary>
    /// Represents a <see cref="UnityEngine.RectTransform"/> for a <see cref="WorkflowHotspotLabel"/>.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class WorkflowHotspotLabelView : MonoBehaviour, IWorkflowHotspotLabelView
    {
        #region Inspector Fields

        #region References

        [SerializeField]
        private ImmediateLocalizedText _text;

        /// <summary>
        /// The horizontal gap, in canvas units, between the hotspot edge and the label.
        /// </summary>
        [SerializeField]
        private float _offset = 24f;


        #endregion

        #endregion

        #region Fields

        private CanvasGroup _canvas;

        private Coroutine _timer;

        #endregion

        #region Public Methods

        public void Setup(WorkflowHotspotLabel label)
        {
            // Setup may run before Awake, because Unity delays Awake on inactive objects, so the
            // CanvasGroup is fetched here if it is missing.
            if (!_canvas)
            {
                _canvas = GetComponent<CanvasGroup>();
            }

            _canvas.alpha = 0f;
            _text.ResetTranslations(label.Text);

            // Right alignment anchors to the hotspot's right edge with a left pivot and moves
            // +_offset (24 by default), so the label extends rightwards. Left alignment mirrors
            // this at -24.
            var isRight = label.Alignment == WorkflowHotspotLabelAlignment.Right;
            var rect = GetComponent<RectTransform>();
            var anchor = new Vector2(isRight ? 1 : 0, 0.5f);

            rect.anchorMin = anchor;
            rect.anchorMax = anchor;
            rect.pivot = new Vector2(isRight ? 0 : 1, 0.5f);
            rect.anchoredPosition = new Vector2(
                    isRight ? _offset : _offset * -1,
                    0
                );
        }

        public void Toggle()
        {
            // A fade caught part way, at alpha 0.5 for example, counts as hidden, so the target
            // becomes 1.
            _canvas.DOFade(Mathf.Approximately(_canvas.alpha, 1) ? 0 : 1, 0.2f)
                .OnComplete(() =>
             {
                 // Stopping any earlier auto-hide keeps an old timer from fading out a label that
                 // was just shown again.
                 if (_timer != null)
                 {
                     StopCoroutine(_timer);
                 }

                 if (!gameObject.activeInHierarchy)
                 {
                     return;
                 }

                 // Only a fade that ends visible starts the 1.5 second auto-hide; a fade to 0
                 // leaves no timer.
                 if (Mathf.Approximately(_canvas.alpha, 1))
                 {
                     _timer = StartCoroutine(AutoHide());
                 }
             });
        }

        public void ForceHide()
        {
            if (_canvas == null)
            {
                return;
            }

            _canvas.alpha = 0f;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Waits 1.5 seconds, then fades out over 0.2 seconds; _timer still refers to this finished
        /// coroutine afterwards.
        /// </summary>
        private IEnumerator AutoHide()
        {
            yield return new WaitForSeconds(1.5f);
            _canvas.DOFade(0, 0.2f);
        }

        #endregion

        #region Unity Methods

        private void Awake()
        {
            _canvas = GetComponent<CanvasGroup>();
            _canvas.alpha = 0f;
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        #endregion
    }


}
