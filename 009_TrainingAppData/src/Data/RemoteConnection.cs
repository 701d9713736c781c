/*
 * Builds UnityWebRequests for one fixed server URI by joining its absolute URI with each route
 * string. It always reports itself available and never direct, so RemoteDataLoader sends byte
 * loads through its two-step URL lookup route.
 */
using System;
using System.Text;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data
{
    public sealed class RemoteConnection : IRemoteConnection
    {
        [NotNull] private readonly string _basePath;

        public RemoteConnection([NotNull] Uri remoteUri)
        {
            if (remoteUri == null)
            {
                throw new ArgumentNullException(nameof(remoteUri));
            }

            _basePath = remoteUri.AbsoluteUri;
        }

        public bool IsAvailable => true;

        public bool IsDirectConnection => false;

        public UnityWebRequest CreateDeleteRequest(string route)
        {
            return UnityWebRequest.Delete(ResolvePath(route));
        }

        public UnityWebRequest CreateGetRequest(string route)
        {
            return UnityWebRequest.Get(ResolvePath(route));
        }

        public UnityWebRequest CreatePostRequest(string route, string data)
        {
            var url = ResolvePath(route);
            const string method = "POST";
            var downloadHandler = new DownloadHandlerBuffer();
            // The POST body is the UTF-8 bytes of data, labelled as JSON; a null data makes
            // GetBytes throw before any request exists.
            var uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data))
            {
                contentType = "application/json"
            };

            return new UnityWebRequest(url, method, downloadHandler, uploadHandler);
        }

        public UnityWebRequest CreatePutRequest(string route, byte[] data)
        {
            return UnityWebRequest.Put(ResolvePath(route), data);
        }

        public string ResolvePath(string relativePath)
        {
            // Plain concatenation with no separator, so a base ending in "api/" plus "file?key=a"
            // gives "api/file?key=a"; a base without a trailing slash runs straight into the
            // route.
            return _basePath + relativePath;
        }
    }
}
