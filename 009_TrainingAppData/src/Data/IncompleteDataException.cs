using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Content data lacks a field it needs; names the field and the entry (key, id or index) it is missing in.
    /// </summary>
    public sealed class IncompleteDataException : Exception
    {
        public IncompleteDataException([NotNull] string field)
            : base($"Incomplete data: '{field}' is missing.")
        {
        }

        public IncompleteDataException([CanBeNull] object entry, [NotNull] string field)
            : base($"Incomplete data: '{field}' is missing in '{entry}'.")
        {
        }

        public IncompleteDataException([NotNull] IncompleteDataException inner, [NotNull] string field)
            : base($"{field}: {inner.Message}", inner)
        {
        }

        public IncompleteDataException([NotNull] IncompleteDataException inner, [CanBeNull] object entry, [NotNull] string field)
            : base($"{field} of '{entry}': {inner.Message}", inner)
        {
        }
    }
}
