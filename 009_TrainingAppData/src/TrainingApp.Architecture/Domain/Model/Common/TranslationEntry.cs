/*
 * Pairs one translated text with the language it belongs to; neither member may be null.
 */
namespace Zallabex.TrainingApp.Data
{
    using JetBrains.Annotations;

    internal interface ITranslationEntry
    {
        [NotNull]
        LanguageData Language { get; }

        [NotNull]
        string Text { get; }
    }
}
