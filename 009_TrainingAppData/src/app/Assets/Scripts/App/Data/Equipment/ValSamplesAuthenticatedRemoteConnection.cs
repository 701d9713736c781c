/*
 * Wraps another IRemoteConnection and stamps each created request with the user's email and an
 * access token from one fixed IValTokenProvider. Availability and path resolution are forwarded to
 * the wrapped connection. The provider is chosen once by the caller at construction, while the
 * token itself is fetched again for each request.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ValSamplesAuthenticatedRemoteConnection : IRemoteConnection
    {
        [NotNull]
        private readonly IRemoteConnection _connection;

        [NotNull]
        private readonly string _emailId;

        [NotNull] 
        private readonly IValTokenProvider _valTokenProvider;

        public ValSamplesAuthenticatedRemoteConnection([NotNull] IRemoteConnection connection, [NotNull] IValTokenProvider valTokenProvider, [NotNull] string emailId)
        {
            _valTokenProvider = valTokenProvider ?? throw new ArgumentNullException(nameof(valTokenProvider));
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            _emailId = emailId ?? throw new ArgumentNullException(nameof(emailId));
        }

        public bool IsAvailable => _connection.IsAvailable;

        /// <summary>
        /// Reports true whatever the wrapped connection reports.
        /// </summary>
        public bool IsDirectConnection => true;

        public UnityWebRequest CreateDeleteRequest(string route)
        {
            return Authenticate(_connection.CreateDeleteRequest(route));
        }

        public UnityWebRequest CreateGetRequest(string route)
        {
            return Authenticate(_connection.CreateGetRequest(route));
        }

        public UnityWebRequest CreatePostRequest(string route, string data)
        {
            return Authenticate(_connection.CreatePostRequest(route, data));
        }

        public UnityWebRequest CreatePutRequest(string route, byte[] data)
        {
            return Authenticate(_connection.CreatePutRequest(route, data));
        }

        public string ResolvePath(string relativePath)
        {
            // Requires the wrapped connection to also implement IPathResolver; otherwise the cast
            // throws InvalidCastException.
            return ((IPathResolver) _connection).ResolvePath(relativePath);
        }

        [NotNull]
        private UnityWebRequest Authenticate([NotNull] UnityWebRequest request)
        {
            request.SetRequestHeader("userEmailId", _emailId);
            // Runs after the wrapped connection builds the request, so these headers are added on
            // top of whatever it set. The token string is used as the full Authorization value.
            request.SetRequestHeader("Authorization", _valTokenProvider.GetAccessToken());

            return request;
        }
    }
}
