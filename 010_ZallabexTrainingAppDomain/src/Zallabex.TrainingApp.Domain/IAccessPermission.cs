using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a means to check if a session's
    /// <see cref="IUserSession.AccessPermission"/> is valid and
    /// may be applied to a network request.
    /// </summary>
    public interface IAccessPermission
    {
        /// <summary>
        /// Gets a value indicating if the permission is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Applies the access permission to a Unity
        /// <see cref="UnityWebRequest"/>.
        /// </summary>
        /// <param name="request">The request to apply the access token to.</param>
        /// <returns>
        /// An updated <see cref="UnityWebRequest"/>, containing an updated
        /// access token.
        /// </returns>
        [NotNull]
        UnityWebRequest ApplyTo([NotNull] UnityWebRequest request);
    }
}
