/*
 * Connects code that needs an answer with code that supplies it. Requesting creates a pending
 * observable stored under the request and announces the request through ResponseRequested.
 * Submitting an answer for that request delivers it once and completes the observable.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <inheritdoc />
    public sealed class UserResponseRequestService<TRequest, TResponse> : IDisposable,
                                                                          IUserResponseRequestService<TRequest, TResponse>,
                                                                          IUserRequestNotificationService<TRequest, TResponse>
    {
        /// <summary>
        /// Holds at most one pending answer per request, and keys compare by the request type's
        /// equality.
        /// </summary>
        private readonly Dictionary<TRequest, Subject<TResponse>> _subjects = new Dictionary<TRequest, Subject<TResponse>>();

        public event Action<TRequest> ResponseRequested;

        /// <inheritdoc />
        public void Dispose()
        {
            foreach (var subject in _subjects.Values)
            {
                subject.Dispose();
            }

            _subjects.Clear();
        }

        /// <inheritdoc />
        public IObservable<TResponse> RequestResponse(TRequest request)
        {
            // A repeated request disposes the earlier observable instead of completing it, so
            // earlier subscribers receive nothing more.
            CancelPreviousRequest(request);

            var subject = new Subject<TResponse>();
            _subjects[request] = subject;
            ResponseRequested?.Invoke(request);

            return subject;
        }

        /// <inheritdoc />
        public void SubmitResponse(TRequest request, TResponse response)
        {
            // The pending entry is removed first, so an unknown or already answered request is
            // ignored.
            var subject = TakeSubject(request);
            if (subject != null)
            {
                ForwardResponse(subject, response);
            }
        }

        private static void ForwardResponse([NotNull] Subject<TResponse> subject, [NotNull] TResponse response)
        {
            subject.OnNext(response);
            // Completes after the single value so that subscribers' pipelines can finish.
            subject.OnCompleted();
            subject.Dispose();
        }

        private void CancelPreviousRequest([NotNull] TRequest request)
        {
            TakeSubject(request)?.Dispose();
        }

        [CanBeNull]
        private Subject<TResponse> TakeSubject([NotNull] TRequest request)
        {
            return _subjects.TryGetValue(request, out var subject) && _subjects.Remove(request)
                ? subject
                : null;
        }
    }
}
