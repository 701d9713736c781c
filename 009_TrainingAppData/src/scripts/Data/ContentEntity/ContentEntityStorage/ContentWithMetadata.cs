/*
 * Immutable pair of a content object and its version, both required at construction, which only
 * the same assembly can create or read.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ContentWithVersion<TData, TVersion>
    where TData : class
    where TVersion : class
    {
        internal ContentWithVersion([NotNull] TData content, [NotNull] TVersion version)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
            Version = version ?? throw new ArgumentNullException(nameof(version));
        }

        [NotNull]
        internal TData Content { get; }

        [NotNull]
        internal TVersion Version { get; }
    }
}
