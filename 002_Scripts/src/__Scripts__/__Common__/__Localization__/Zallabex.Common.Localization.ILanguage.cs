/*
 * One language: its key, name and entries, text lookup by translation key, and an event that
 * carries the key of a changed translation.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface ILanguage
    {
        event Action<TranslationKey> TranslationChanged;

        [NotNull, ItemNotNull]
        IEnumerable<ITranslation> Entries { get; }

        [NotNull]
        string Key { get; }

        [NotNull]
        string Name { get; }

        [CanBeNull]
        string GetText(TranslationKey key);
    }
}
