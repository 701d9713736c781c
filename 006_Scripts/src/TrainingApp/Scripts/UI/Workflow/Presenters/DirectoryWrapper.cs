using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Utilities
{
    /// <summary>
    /// Lists the files of a folder by their extension.
    /// </summary>
    public interface IDirectoryWrapper
    {
        /// <summary>The folder's files with the extension (".pdf"), in name order; none when the folder is missing.</summary>
        [NotNull]
        List<string> GetFilteredFilesPathList([NotNull] string path, [NotNull] string extension);

        /// <summary>The first of those files, or <c>null</c>.</summary>
        [CanBeNull]
        string GetFilteredFileFromPath([NotNull] string path, [NotNull] string extension);
    }

    /// <inheritdoc />
    internal sealed class DirectoryWrapper : IDirectoryWrapper
    {
        public List<string> GetFilteredFilesPathList(string path, string extension) =>
            Directory.Exists(path)
                ? Directory.GetFiles(path)
                           .Where(file => string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
                           .OrderBy(file => file, StringComparer.Ordinal)
                           .ToList()
                : new List<string>();

        public string GetFilteredFileFromPath(string path, string extension) =>
            GetFilteredFilesPathList(path, extension).FirstOrDefault();
    }
}
