using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a network connection used to create remote requests.
    /// </summary>
    public interface IRemoteConnection : IPathResolver
    {
        /// <summary>
        /// Gets a value indicating whether the connection can
        /// be used.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether the connection is a
        /// direct connection.
        /// </summary>
        bool IsDirectConnection { get; }

        /// <summary>
        /// Create a new authenticated DELETE request.
        /// </summary>
        /// <param name="route">The route to the resource.</param>
        /// <returns>The created request.</returns>
        [NotNull]
        UnityWebRequest CreateDeleteRequest([NotNull] string route);

        /// <summary>
        /// Create a new authenticated GET request.
        /// </summary>
        /// <param name="route">The route to the resource.</param>
        /// <returns>The created request.</returns>
        [NotNull]
        UnityWebRequest CreateGetRequest([NotNull] string route);

        /// <summary>
        /// Create a new authenticated POST request.
        /// </summary>
        /// <param name="route">The route to the resource.</param>
        /// <param name="data">Attached request data.</param>
        /// <returns>The created request.</returns>
        [NotNull]
        UnityWebRequest CreatePostRequest([NotNull] string route, [NotNull] string data);

        /// <summary>
        /// Create a new authenticated PUT request.
        /// </summary>
        /// <param name="route">The route to the resource.</param>
        /// <param name="data">Attached request data.</param>
        /// <returns>The created request.</returns>
        [NotNull]
        UnityWebRequest CreatePutRequest([NotNull] string route, [NotNull] byte[] data);
    }
    
    /// <summary>
    /// This interface stands apart from IRemoteConnection and does not derive from IPathResolver.
    /// It rewrites folder separators in a relative path into backend route form.
    /// EnablePathProcessing has a setter, so it can be toggled at runtime. Unlike the rest of this
    /// file, its parameter and return value carry no [NotNull] annotation.
    /// </summary>
    public interface IRemoteLoaderRelativePathProcessor
    {
        /// <summary>
        /// Gets or sets a value indicating whether path processing
        /// is enabled.
        /// </summary>
        bool EnablePathProcessing { get; set; }
        /// <summary>
        /// Replaces OSX and Windows folder path separators for the backend route paths
        /// </summary>
        /// <param name="relativePath">A relative path that contains OSX and Windows folder path separators</param>
        string GetProcessedPath(string relativePath);
    }
}
