/*
 * Downloads and installs a technician training package and its version file. Download reports
 * progress, Install reports success as a bool, and both the installer and the version file can be
 * deleted.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;
using Unit = UniRx.Unit;

namespace Zallabex.TrainingApp.Data
{
    public interface ITechnicianTrainingDownloadService
    {
        [NotNull]
        IObservable<Boolean> Install();
        [NotNull]
        IObservable<CurrentDownloadProgress> Download();
        void DeleteInstaller();
        void DeleteVersionFile(string fileName);
        [NotNull]
        IObservable<Unit> DownloadVersion();
        string VersionFileName { get; set; }
    }
}
