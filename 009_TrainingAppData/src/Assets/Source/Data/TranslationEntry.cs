/*
 * Immutable pairing of a language with a text, created only through From and handed out as
 * ITranslationEntry. Both values are checked for null in the private constructor, so every
 * instance has both.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The translation entry data transfer.
    /// </summary>
    internal sealed class TranslationEntry : ITranslationEntry
    {
        private TranslationEntry([NotNull] LanguageData language, [NotNull] string text)
        {
            Language = language ?? throw new ArgumentNullException(nameof(language));
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public LanguageData Language { get; }
        public string Text { get; }

        [NotNull]
        internal static ITranslationEntry From([NotNull] LanguageData language, [NotNull] string content) =>
            new TranslationEntry(language, content);
    }
}
