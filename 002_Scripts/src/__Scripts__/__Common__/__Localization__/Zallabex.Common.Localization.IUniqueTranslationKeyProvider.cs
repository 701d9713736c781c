/*
 * A key provider that can also tell whether a translation is a duplicate.
 */
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface IUniqueTranslationKeyProvider : ITranslationKeyProvider
    {
        bool IsDuplicate([NotNull] ITranslation translation);
    }
}
