/*
 * One instruction list entry. SetText writes its number behind the indent and hands the
 * translations to the localized label. FadeIn shows the entry and tweens its CanvasGroup alpha
 * from 0 to 1 with DOTween.
 */
using DG.Tweening;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// One entry of an instruction list: its number and its text, fading in.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class WorkflowPopOutInstructionView : MonoBehaviour, IWorkflowPopOutInstructionView
    {
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The label of the entry's number.")]
        private TextMeshProUGUI _number;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The label of the instruction.")]
        private ImmediateLocalizedText _text;

        public void SetText(int index, IImmediateTranslations translations, string indent, InstructionListType listType)
        {
            // For example, indent "  " and index 3 give "  3.".
            _number.text = $"{indent}{index}.";
            _text.ResetTranslations(translations);
        }

        public void FadeIn(float duration)
        {
            Show();
            var canvasGroup = GetComponent<CanvasGroup>();
            // Show has just set alpha to 1 and activated the object, so alpha is set back to 0
            // here before the tween starts.
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, duration);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            GetComponent<CanvasGroup>().alpha = 1f;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
