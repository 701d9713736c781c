/*
 * Reads version info from a named file and checks that the file exists. It also compares the
 * current and latest versions and formats both into a string.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp
{
    public interface ITechnicianTrainingUpdateService
    {
        [NotNull]
        IObservable<VersionInfo> GetVersion(string fileName);

        bool CheckIfVersionFileExist(string versionFile);

        bool IsNewVersionAvailable(VersionInfo currentVersionInfo, VersionInfo latestVersionInfo);

        string BuildVersionString(VersionInfo currentVersionInfo, VersionInfo latestVersionInfo);
    }
}
