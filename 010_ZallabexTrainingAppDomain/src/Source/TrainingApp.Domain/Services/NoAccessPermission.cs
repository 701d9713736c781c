using System;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// An invalid access token denies access.
    /// </summary>
    public sealed class NoAccessPermission : IAccessPermission
    {
        /// <summary>
        /// The private constructor leaves Instance as the only object.
        /// </summary>
        private NoAccessPermission()
        {
        }

        /// <inheritdoc />
        public bool IsValid => false;

        /// <inheritdoc />
        public UnityWebRequest ApplyTo(UnityWebRequest request)
        {
            // This always throws. Callers must check IsValid, which is always false here, before
            // applying it to a request.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        [NotNull]
        public static IAccessPermission Instance { get; } = new NoAccessPermission();
    }
}
