using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a service to download and manage installation of instances
    /// of  <see cref="IInstallableEntity"/>.
    /// </summary>
    public interface IEntityDownloadService<in T>
        where T : IInstallableEntity
    {
        /// <summary>
        /// Trigger asynchronous download of a specified installable.
        /// </summary>
        /// <param name="installable">The installable to download.</param>
        /// <returns>Signals when the asynchronous download operation has finished.
        /// </returns>
        [NotNull]
        IObservable<CurrentDownloadProgress> Download([NotNull] T installable);
    }
}
