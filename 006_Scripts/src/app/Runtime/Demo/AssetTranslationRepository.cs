/*
 * Adapts a serialized Translations asset to the ITranslationRepository interface. It forwards
 * change subscriptions straight to the asset and wraps the asset's synchronous lookups in UniRx
 * observables.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp
{
    public sealed class AssetTranslationRepository : MonoBehaviour, ITranslationRepository
    {
        [Required]
        [SerializeField]
        [Tooltip("The translation asset used to retrieve the translations.")]
        private Translations _translations;

        public event Action Changed
        {
            // Handlers are stored on the asset's own TranslationsChanged event, not on this
            // component.
            add => _translations.TranslationsChanged += value;
            remove => _translations.TranslationsChanged -= value;
        }

        public IObservable<TranslationKey> GetKeys()
        {
            return _translations.GetKeys().ToObservable();
        }
        
        public IObservable<IImmediateTranslations> GetTranslation(TranslationKey key)
        {
            // The lookup runs when GetTranslation is called, not when the observable is
            // subscribed.
            return Observable.Return(_translations.GetTranslations(key));
        }
    }
}
