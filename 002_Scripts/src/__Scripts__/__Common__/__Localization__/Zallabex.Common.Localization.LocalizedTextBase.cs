/*
 * Base for components showing one referenced translation: the reference is wired on each rewire
 * and revalidation, its Invalidated event marks this component dirty, and the next Update passes
 * its text to UpdateText.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    public abstract class LocalizedTextBase : InvalidableBase
    {
        [NotNull]
        [Required]
        [SerializeField]
        private TranslationReference _translation = new TranslationReference();

        //========================================================================

        protected abstract void UpdateText([CanBeNull] string text);

        //------------------------------------------------------------------------

        public void ChangeTranslation([NotNull] TranslationReference translation)
        {
            // Redirects the existing reference rather than replacing the field, so the Invalidated
            // subscription made on it stays attached.
            _translation.ChangeTo(translation);
        }

        //------------------------------------------------------------------------

        protected override void OnAwake()
        {
            base.OnAwake();

            _translation.Wire();
            // Subscribed only in play mode, since OnAwake runs only there; in edit mode the text
            // refreshes through rewiring and enabling.
            _translation.Invalidated += Invalidate;
        }

        protected override void OnBeforeDestroy()
        {
            base.OnBeforeDestroy();

            _translation.Unwire();
        }

        protected override void OnRevalidate()
        {
            _translation.Wire();
            UpdateText(_translation.GetText());
        }

        protected override void OnRewire()
        {
            _translation.Wire();
        }

        //------------------------------------------------------------------------

        private void Reset()
        {
            _translation.Reset();
        }
    }
}
