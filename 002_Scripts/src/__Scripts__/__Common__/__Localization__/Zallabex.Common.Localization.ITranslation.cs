/*
 * Pairs a translation key with its text, which may be null.
 */
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface ITranslation
    {
        TranslationKey Key { get; }

        [CanBeNull]
        string Text { get; }
    }
}
