/*
 * Downloads bytes or text through an IRemoteConnection and exposes each download as an observable.
 * Each download is backed by a coroutine that polls its request once per frame, forwards progress,
 * then pushes one result and completes. Every finished request goes through CheckRequest, which
 * records online or offline in the application state selector and throws on network or HTTP
 * errors. Byte loads either GET the path directly or take two steps: the server first returns a
 * URL as text, and that URL is then downloaded. If the connection is unavailable, a load yields an
 * empty observable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data
{
    public sealed class RemoteDataLoader : IDataLoader
    {
        [NotNull] private readonly string _basePath;

        [NotNull] private readonly IRemoteConnection _connection;

        [NotNull] private readonly IApplicationStateSelector _applicationStateSelector;

        public RemoteDataLoader([NotNull] IRemoteConnection connection,
            [NotNull] IApplicationStateSelector applicationStateSelector)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            _applicationStateSelector = applicationStateSelector ?? throw new ArgumentNullException(nameof(applicationStateSelector));
            _basePath = string.Empty;
        }

        private RemoteDataLoader(
            [NotNull] IRemoteConnection connection,
            [NotNull] IApplicationStateSelector applicationStateSelector,
            [NotNull] string basePath)
        {
            _connection = connection ?? throw
                new ArgumentNullException(nameof(connection));
            _applicationStateSelector = applicationStateSelector ?? throw
                new ArgumentNullException(nameof(applicationStateSelector));
            _basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
        }

        public string BasePath => _basePath;

        [Pure]
        public IDataLoader AppendPath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // No separator is inserted: appending "a" then "b" gives prefix "ab", so callers must
            // include any slashes themselves.
            return new RemoteDataLoader(_connection, _applicationStateSelector, _basePath + path);
        }

        [Pure]
        public IObservable<byte[]> LoadData(string relativePath, IProgress<float> progress)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            // With no connection the stream completes at once with no value and no error, so
            // subscribers cannot tell this from an empty result.
            if (!_connection.IsAvailable)
            {
                return Observable.Empty<byte[]>();
            }

            // A null progress becomes NoProgress.Instance, so the coroutines can report without
            // null checks. Direct connections fetch the path itself; others look up a download URL
            // first.
            return _connection.IsDirectConnection
                ? Observable.FromCoroutine<byte[]>(observer =>
                    LoadDirectDataCoroutine(relativePath, observer, progress ?? NoProgress.Instance))
                : Observable.FromCoroutine<byte[]>(observer =>
                    LoadDataCoroutine(relativePath, observer, progress ?? NoProgress.Instance));
        }

        [Pure]
        public IObservable<string> LoadText(string relativePath, IProgress<float> progress)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            if (!_connection.IsAvailable)
            {
                return Observable.Empty<string>();
            }

            return Observable.FromCoroutine<string>(observer =>
                LoadTextCoroutine(relativePath, observer, progress ?? NoProgress.Instance));
        }

        [Pure]
        public string ResolvePath(string relativePath)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            return _connection.ResolvePath("file?key=" + relativePath);
        }

        private void CheckRequest([NotNull] UnityWebRequest request)
        {
            // State is set before the error checks, so a failed request still marks the
            // application offline before throwing. Any result other than Success, HTTP errors
            // included, counts as offline.
            _applicationStateSelector.SetApplicationState(request.result == UnityWebRequest.Result.Success
                ? ApplicationState.Online
                : ApplicationState.Offline);

            if (request.isNetworkError)
            {
                throw new NetworkErrorException("Please restart the download and do not minimize the application during downloads!");
            }

            if (request.isHttpError)
            {
                throw new HttpErrorException("Content update failed due to connection timeout. Please restart the application!");
            }
        }

        [Pure]
        private IEnumerator LoadDirectDataCoroutine(
            [NotNull] string relativePath,
            [NotNull] IObserver<byte[]> observer,
            [NotNull] IProgress<float> progress)
        {
            // Uses the same 1 and 99 weights as the two-step route, but this single request
            // reports only through the weight-99 slice.
            IReadOnlyList<IProgress<float>> slices = progress.BalancedSplit(new[] {1f, 99f});

            using (UnityWebRequest request = _connection.CreateGetRequest(relativePath))
            {
                UnityWebRequestAsyncOperation operation = request.SendWebRequest();

                // Polls each frame, passing the request's progress from 0 to 1 to the slice until
                // the request is done.
                while (!operation.isDone)
                {
                    slices[1].Report(operation.progress);

                    yield return null;
                }

                slices[1].Complete();
                CheckRequest(request);
                yield return null;

                observer.OnNext(request.downloadHandler.data);
                observer.OnCompleted();
            }
        }

        [Pure]
        private IEnumerator LoadDataCoroutine(
            [NotNull] string relativePath,
            [NotNull] IObserver<byte[]> observer,
            [NotNull] IProgress<float> progress)
        {
            // The URL lookup reports into the weight-1 slice and the file download into the
            // weight-99 slice.
            IReadOnlyList<IProgress<float>> slices = progress.BalancedSplit(new[] {1f, 99f});
            UnityWebRequestAsyncOperation operation;
            string url;
            // The route is "file?key=" plus the relative path, without this loader's prefix. The
            // response body is read as the URL of the actual file.
            using (var request = _connection.CreateGetRequest("file?key=" + relativePath))
            {
                operation = request.SendWebRequest();

                while (!operation.isDone)
                {
                    slices[0].Report(operation.progress);

                    yield return null;
                }

                slices[0].Complete();
                CheckRequest(request);
                yield return null;

                // The URL text is copied out before the first request is disposed, since the
                // second request needs it afterwards.
                url = request.downloadHandler.text;
            }

            // The second request goes straight to the returned URL, not through the connection, so
            // the connection's base URI is not prepended.
            using (var downloadRequest = UnityWebRequest.Get(url))
            {
                operation = downloadRequest.SendWebRequest();

                while (!operation.isDone)
                {
                    slices[1].Report(operation.progress);

                    yield return null;
                }

                slices[1].Complete();
                CheckRequest(downloadRequest);
                yield return null;

                observer.OnNext(downloadRequest.downloadHandler.data);
                observer.OnCompleted();
            }
        }

        [Pure]
        private IEnumerator LoadTextCoroutine(
            [NotNull] string relativePath,
            [NotNull] IObserver<string> observer,
            [NotNull] IProgress<float> progress)
        {
            // Text loads are the only loads that prepend this loader's prefix. The whole progress
            // reporter covers this single request.
            using (UnityWebRequest request = _connection.CreateGetRequest(_basePath + relativePath))
            {
                UnityWebRequestAsyncOperation operation = request.SendWebRequest();

                while (!operation.isDone)
                {
                    progress.Report(operation.progress);

                    yield return null;
                }

                progress.Complete();
                CheckRequest(request);

                observer.OnNext(request.downloadHandler.text);
                observer.OnCompleted();
            }
        }
    }
}
