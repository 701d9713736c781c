/*
 * Wraps a remote connection so that every request it creates carries the access permission of the
 * current session. The permission is taken from the session provider at construction and replaced
 * each time SessionChanged is raised. Requests created after a change therefore use the new
 * permission. The connection counts as available only while both the inner connection and the
 * permission are valid.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data
{
    public sealed class AuthenticatedRemoteConnection : IRemoteConnection, IPathResolver
    {
        [NotNull] private readonly IRemoteConnection _connection;
        /// <summary>
        /// Not readonly, because HandleSessionChange replaces it.
        /// </summary>
        [NotNull] private IAccessPermission _permission;

        public AuthenticatedRemoteConnection([NotNull] IRemoteConnection connection, [NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null)
            {
                throw new ArgumentNullException(nameof(sessionProvider));
            }

            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            // The provider must already have a current session here, or construction fails.
            _permission = sessionProvider.CurrentSession.AccessPermission;
            sessionProvider.SessionChanged += HandleSessionChange;
        }

        public bool IsAvailable => _connection.IsAvailable && _permission.IsValid;

        /// <summary>
        /// Reports an indirect connection whatever the inner connection is.
        /// </summary>
        public bool IsDirectConnection => false;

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
            // Resolution is passed on unchanged. The cast throws InvalidCastException if the inner
            // connection does not implement IPathResolver.
            return ((IPathResolver) _connection).ResolvePath(relativePath);
        }

        [NotNull]
        private UnityWebRequest Authenticate([NotNull] UnityWebRequest request)
        {
            // The permission object decides how the request is changed and returns the request
            // that will be used.
            return _permission.ApplyTo(request);
        }

        private void HandleSessionChange([NotNull] IUserSession session)
        {
            _permission = session.AccessPermission;
        }
    }
}
