/*
 * Supplies translation keys, resolves a known key to its name, and reports changed keys through an
 * event.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    public interface ITranslationKeyProvider
    {
        event Action<TranslationKey> KeyChanged;

        [NotNull]
        IEnumerable<TranslationKey> GetKeys();

        bool TryGetKeyName(TranslationKey key, out string keyName);
    }
}
