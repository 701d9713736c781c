/*
 * Points at one key of a translations asset and, while wired, passes the asset's language and
 * translation change events on as Invalidated. Wire subscribes to whichever asset is currently
 * set, and Unwire drops that subscription. ChangeTo swaps the asset and key, moves any live
 * subscription to the new asset, and then announces the change. _wired remembers the asset that
 * was actually subscribed, so Unwire removes the handlers from the right asset even after
 * _translations has changed.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    /// <summary>
    /// One key of a translations asset; once wired, <see cref="Invalidated"/> tells when its text may have changed.
    /// </summary>
    [Serializable]
    public sealed class TranslationReference
    {
        [Required]
        [SerializeField]
        private Translations _translations;

        [Required]
        [SerializeField]
        private TranslationKeyDefinition _key = new TranslationKeyDefinition();

        [CanBeNull]
        private Translations _wired;

        //========================================================================

        public event Action Invalidated;

        //========================================================================

        public void ChangeTo([NotNull] TranslationReference translation)
        {
            _translations = translation._translations;
            _key.SetupFrom(translation._key.GetKey());

            // Rewires only when already wired, so an unwired reference stays unwired; Wire moves
            // the handlers off the old asset.
            if (_wired != null)
                Wire();

            Invalidated?.Invoke();
        }

        [CanBeNull]
        public string GetText() => _translations == null ? null : _translations.GetText(_key.GetKey());

        public void Reset()
        {
            _translations = AssetTools.GetSingleAsset<Translations>();
        }

        [NotNull]
        public IImmediateTranslations ToImmediate() =>
            _translations == null ? NoImmediateTranslations.Instance : _translations.GetTranslations(_key.GetKey());

        public void Unwire()
        {
            if (_wired != null)
            {
                _wired.CurrentLanguageChanged -= Invalidate;
                _wired.TranslationsChanged -= Invalidate;
            }

            _wired = null;
        }

        public void Wire()
        {
            // If this asset is already subscribed, or both are null, returning here keeps the
            // handlers from being added twice.
            if (_wired == _translations)
                return;

            Unwire();
            _wired = _translations;

            if (_wired != null)
            {
                _wired.CurrentLanguageChanged += Invalidate;
                _wired.TranslationsChanged += Invalidate;
            }
        }

        //------------------------------------------------------------------------

        private void Invalidate()
        {
            Invalidated?.Invoke();
        }
    }
}
