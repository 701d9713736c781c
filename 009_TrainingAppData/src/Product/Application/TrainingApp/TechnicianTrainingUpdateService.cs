/*
 * Reads version descriptors, checks whether a version file exists locally, and formats version
 * labels for display. Version text comes through the data loader and is deserialized from JSON
 * into VersionInfo. Two descriptors are compared field by field, and any difference counts as an
 * update. The resulting decision picks which of three label forms is built.
 */
using System;
using System.IO;
using Zallabex.TrainingApp.Data;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp
{
    public sealed class TechnicianTrainingUpdateService : ITechnicianTrainingUpdateService
    {
        [NotNull] private readonly string _versionFilesDirectory;
        [NotNull] private readonly IDataLoader _loader;

        public TechnicianTrainingUpdateService([NotNull] IDataLoader loader, [NotNull] string versionFiledirectory)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _versionFilesDirectory = versionFiledirectory ?? throw new ArgumentNullException(nameof(versionFiledirectory));
        }

        public bool CheckIfVersionFileExist(string versionFile)
        {
            // The existence check goes directly to the file system under
            // persistentDataPath/content, while GetVersion goes through the loader. Directory and
            // file name are joined with no separator, so "versions/" plus "v.json" gives
            // content/versions/v.json.
            if (!File.Exists(Application.persistentDataPath + "/content/" + _versionFilesDirectory + versionFile))
            {
                return false;
            }
            return true;
        }

        public IObservable<VersionInfo> GetVersion(string fileName)
        {
            // Each loaded text is deserialized with Json.NET, and malformed JSON surfaces as an
            // error on the sequence.
            return _loader.LoadText(_versionFilesDirectory + fileName).Select(JsonConvert.DeserializeObject<VersionInfo>);
        }

        public bool IsNewVersionAvailable(VersionInfo currentVersion, VersionInfo updateVersion)
        {
            // Any difference counts as new, including an older update, so "1.2" against "1.10" is
            // true. A null Version or Build on currentVersion throws.
            if (currentVersion.Version.CompareTo(updateVersion.Version) != 0 || currentVersion.Build.CompareTo(updateVersion.Build) != 0)
            {
                return true;
            }
            return false;
        }

        [NotNull]
        public string BuildVersionString([NotNull] VersionInfo updateVersion, [CanBeNull] VersionInfo currentVersion)
        {
            if (updateVersion == null)
            {
                throw new ArgumentNullException(nameof(updateVersion));
            }

            if (currentVersion != null && !IsNewVersionAvailable(updateVersion, currentVersion))
            {
                // When the versions match, only the installed label is returned, for example "1.0
                // 7".
                return $"{currentVersion.Version} {currentVersion.Build}";
            }

            if (currentVersion != null)
            {
                // When they differ, the installed label is followed by the available one in
                // parentheses, for example "1.0 7 (1.1 9)".
                return $"{currentVersion.Version} {currentVersion.Build} ({updateVersion.Version} {updateVersion.Build})";
            }

            // With nothing installed, only the available version appears, in parentheses.
            return $"({updateVersion.Version} {updateVersion.Build})";
        }
    }

    /// <summary>
    /// Target type for version files. Both fields are plain strings that are compared as text.
    /// </summary>
    public sealed class VersionInfo
    {
        public string Version { get; set; }

        public string Build { get; set; }
    }
}
