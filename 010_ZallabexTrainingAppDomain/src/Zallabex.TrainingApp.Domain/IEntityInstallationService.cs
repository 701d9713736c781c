using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides services to install managed entities.
    /// </summary>
    public interface IEntityInstallationService
    {
        /// <summary>
        /// Cancels an active installation process.
        /// </summary>
        /// <param name="entity">The entity to cancel the installation of.</param>
        void CancelInstallation([NotNull] IInstallableEntity entity);

        /// <summary>
        /// Installs an entity and all it's requirements.
        /// </summary>
        /// <param name="entity">The instance ot install.</param>
        /// <returns>An observable, providing live updates on the progress
        /// of the overall task.</returns>
        [NotNull]
        IObservable<CurrentDownloadProgress> Install([NotNull] IInstallableEntity entity);

        /// <summary>
        /// Provides a method to determine whether a
        /// <see cref="IInstallableEntity"/> is currently beeing installed.
        /// </summary>
        /// <param name="entity">The <see cref="IInstallableEntity"/> to
        /// check.</param>
        /// <returns>Return <c>true</c> when the entity beeing installed.
        /// </returns>
        bool IsInstalling([NotNull] IInstallableEntity entity);
    }
}
