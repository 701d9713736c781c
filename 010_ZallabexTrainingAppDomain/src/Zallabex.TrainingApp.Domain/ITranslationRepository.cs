using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to asynchronously access all
    /// related translations.
    /// </summary>
    public interface ITranslationRepository
    {
        /// <summary>
        /// Gets a <see cref="IObservable{T}"/> of all available translation keys.
        /// </summary>
        /// <returns>An observable collection of <see cref="TranslationKey"/> instances.</returns>
        [NotNull]
        IObservable<TranslationKey> GetKeys();

        /// <summary>
        /// Gets a <see cref="IObservable{T}"/> of all <see cref="IImmediateTranslations"/> for the entire application.
        /// </summary>
        /// <returns>A <see cref="IImmediateTranslations"/>.</returns>
        [NotNull]
        IObservable<IImmediateTranslations> GetTranslation(TranslationKey key);
    }
}
