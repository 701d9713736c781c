/*
 * Translation source that ignores the language and returns the same text given at construction.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public sealed class StaticImmediateText : IImmediateTranslations
    {
        [NotNull]
        private readonly string _text;

        //------------------------------------------------------------------------

        public StaticImmediateText([NotNull] string text)
        {
            // Null is rejected up front, so GetText never returns null.
            _text = text ?? throw new ArgumentNullException(nameof(text));
        }

        //========================================================================

        [NotNull]
        public string GetText(string languageKey) => _text;
    }
}
