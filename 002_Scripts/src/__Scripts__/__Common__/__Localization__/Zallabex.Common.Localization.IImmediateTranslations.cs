using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    /// <summary>A text in several languages, looked up by language key.</summary>
    public interface IImmediateTranslations
    {
        [CanBeNull]
        string GetText([NotNull] string languageKey);
    }
}
