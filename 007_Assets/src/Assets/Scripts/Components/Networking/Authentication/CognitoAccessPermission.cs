using JetBrains.Annotations;
using System;
using UnityEngine.Networking;

using IAccessPermission = Zallabex.TrainingApp.Domain.IAccessPermission;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    ///   Authorization credentials handler for <see cref="CognitoSessionProvider"/>.
    /// </summary>
    internal sealed class CognitoAccessPermission : IAccessPermission
    {
        [NotNull]
        private readonly string _accessToken;
        /// <summary>
        ///   Initializes a new instance of the <see cref="CognitoAccessPermission"/> class.
        /// </summary>
        /// <param name="accessToken">
        ///   The access token required to authenticate the request.
        /// </param>
        public CognitoAccessPermission([NotNull] string accessToken)
        {
            // Null is rejected here so ApplyTo never sends an empty header. A new permission
            // always starts valid.
            _accessToken = accessToken ?? throw new ArgumentNullException(nameof(accessToken));
            IsValid      = true;
        }
        /// <inheritdoc/>
        public bool IsValid { get; private set; }
        /// <inheritdoc/>
        public UnityWebRequest ApplyTo(UnityWebRequest request)
        {
            // After Invalidate, any attempt to apply this permission throws. Callers must check
            // IsValid first.
            if (!IsValid) throw new InvalidOperationException();
            // The token is sent as the whole header value, with no scheme prefix in front of it.
            request.SetRequestHeader("authorization", _accessToken);
            return request;
        }
        /// <summary>
        ///   Marks the current access permission as invalid.
        /// </summary>
        internal void Invalidate() => IsValid = false;
    }
}
