/*
 * A translation key wraps a possibly null name and compares names ordinally without regard to
 * case, so "Title" equals "TITLE". Its hash comes from the matching comparer, so equal keys hash
 * alike in sets and dictionaries.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.Common.Localization
{
    /// <summary>Names one translated text; keys compare without regard to case.</summary>
    public readonly struct TranslationKey : IEquatable<TranslationKey>
    {
        public TranslationKey([CanBeNull] string name)
        {
            Name = name;
        }

        //========================================================================

        public string Name { get; }

        //========================================================================

        public bool Equals(TranslationKey other) => string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is TranslationKey other && Equals(other);

        /// <summary>
        /// A null name, as in the default struct, hashes to 0 and equals any other key whose name
        /// is null.
        /// </summary>
        public override int GetHashCode() => Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Name);

        public override string ToString() => Name;

        public static bool operator ==(TranslationKey left, TranslationKey right) => left.Equals(right);

        public static bool operator !=(TranslationKey left, TranslationKey right) => !left.Equals(right);
    }
}
