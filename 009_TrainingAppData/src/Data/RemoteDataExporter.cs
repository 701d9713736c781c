/*
 * Uploads bytes or text through the remote connection and exposes each upload as an observable.
 * Each upload runs as a coroutine that sends one request, waits for it, then signals success or an
 * error to the subscriber. Bytes go as PUT and text as POST, and the route is this exporter's path
 * prefix plus the relative path. AppendPath returns a new exporter with a longer prefix and leaves
 * this one unchanged.
 */
using System;
using System.Collections;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data
{
    public sealed class RemoteDataExporter : IDataExporter
    {
        [NotNull] private readonly string _basePath;
        [NotNull] private readonly IRemoteConnection _connection;

        public RemoteDataExporter([NotNull] IRemoteConnection connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            _basePath = string.Empty;
        }

        private RemoteDataExporter([NotNull] IRemoteConnection connection, [NotNull] string basePath)
        {
            _connection = connection ?? throw
                new ArgumentNullException(nameof(connection));

            _basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
        }

        public IDataExporter AppendPath(string path)
        {
            // Each append adds a trailing slash: appending "a" then "b" to the empty base gives
            // "a/b/", so a later StoreText("x") targets "a/b/x".
            return new RemoteDataExporter(
                _connection,
                _basePath + path + "/");
        }

        public string ResolvePath(string relativePath)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            // Builds a URL for the file-key route from the relative path alone; this exporter's
            // prefix is not added here.
            return _connection.ResolvePath("file?key=" + relativePath);
        }

        public IObservable<Unit> StoreData(string relativePath, byte[] data, IProgress<float> progress)
        {
            // The availability check runs when the observable is built, so an unavailable
            // connection throws to the caller instead of erroring the stream.
            if (!_connection.IsAvailable)
            {
                throw new NetworkErrorException(relativePath, "Connection not available");
            }

            // FromCoroutine starts the coroutine only on subscription, so nothing is sent until
            // then, and each subscription sends its own request.
            return Observable.FromCoroutine<Unit>(observer => UploadDataCoroutine(_basePath + relativePath, data, observer));
        }

        public IObservable<Unit> StoreText(string relativePath, string text, IProgress<float> progress)
        {
            if (!_connection.IsAvailable)
            {
                throw new NetworkErrorException(relativePath, "Connection not available");
            }

            return Observable.FromCoroutine<Unit>(observer => UploadTextCoroutine(_basePath + relativePath, text, observer));
        }

        [NotNull]
        [Pure]
        private IEnumerator UploadDataCoroutine(
            [NotNull] string fullPath,
            [NotNull] byte[] data,
            [NotNull] IObserver<Unit> observer)
        {
            UnityWebRequest request = _connection.CreatePutRequest(fullPath, data);
            yield return request.SendWebRequest();

            Report(request, fullPath, observer);
        }

        [NotNull]
        [Pure]
        private IEnumerator UploadTextCoroutine(
            [NotNull] string fullPath,
            [NotNull] string text,
            [NotNull] IObserver<Unit> observer)
        {
            UnityWebRequest request =
                _connection.CreatePostRequest(fullPath, text);

            yield return request.SendWebRequest();

            Report(request, fullPath, observer);
        }

        private static void Report([NotNull] UnityWebRequest request, [NotNull] string fullPath, [NotNull] IObserver<Unit> observer)
        {
            // Any non-empty error text becomes OnError carrying the full path. Otherwise the
            // subscriber gets exactly one Unit followed by completion.
            if (!string.IsNullOrEmpty(request.error))
            {
                observer.OnError(new NetworkErrorException(fullPath, request.error));
                return;
            }

            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
