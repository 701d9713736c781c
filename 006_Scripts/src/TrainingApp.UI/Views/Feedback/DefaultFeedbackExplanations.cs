/*
 * Supplies the custom-explanation entry for the feedback list from an inspector-configured
 * translation reference. The reference is wired from Awake until OnDestroy and reset along with
 * the component.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Feedback
{
    public sealed class DefaultFeedbackExplanations : MonoBehaviour
    {
        [SerializeField, NotNull]
        private TranslationReference _customExplanation = new TranslationReference();

        [NotNull]
        internal IImmediateTranslations CustomExplanation => _customExplanation.ToImmediate();

        private void Awake()
        {
            _customExplanation.Wire();
        }

        private void OnDestroy()
        {
            _customExplanation.Unwire();
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, which restores the
        /// reference's defaults.
        /// </summary>
        private void Reset()
        {
            _customExplanation.Reset();
        }
    }
}
