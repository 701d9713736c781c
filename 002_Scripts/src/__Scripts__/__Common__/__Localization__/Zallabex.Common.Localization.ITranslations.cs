/*
 * A set of languages that answers text by translation key and whose languages can be replaced as a
 * whole.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface ITranslations
    {
        [NotNull, ItemNotNull]
        IEnumerable<ILanguage> Languages { get; }

        [CanBeNull]
        string GetText(TranslationKey key);

        void ResetTranslations([NotNull, ItemNotNull] IEnumerable<ILanguage> languages);
    }
}
