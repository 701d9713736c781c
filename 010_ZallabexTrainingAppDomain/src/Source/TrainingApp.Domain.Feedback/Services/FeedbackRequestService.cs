/*
 * Turns the check service's observable yes/no feedback-eligibility answers into a
 * FeedbackRequested event raised on the main thread. GatherFeedback keeps one subscription at a
 * time, and Dispose ends whichever one is current.
 */
using System;

using JetBrains.Annotations;

using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    public sealed class FeedbackRequestService : IDisposable, IFeedbackRequestService, IFeedbackRequestNotificationService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRequestService"/> class.
        /// </summary>
        /// <param name="checkService"> The check service. </param>
        /// <exception cref="ArgumentNullException"> If <paramref name="checkService"/> is <c>null</c>. </exception>
        public FeedbackRequestService([NotNull] IFeedbackCheckService checkService)
        {
            _checkService = checkService ?? throw new ArgumentNullException(nameof(checkService));
        }

        /// <inheritdoc />
        public event Action FeedbackRequested;

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        /// <inheritdoc />
        public void GatherFeedback()
        {
            // A repeated call drops the earlier subscription first, so repeated calls do not stack
            // duplicate events.
            _subscription?.Dispose();
            // Only true values pass the filter, and each one raises the event once, after UniRx
            // moves delivery onto the main thread.
            _subscription = _checkService.CanProvideFeedback()
                                        .Where(CanProvideFeedback)
                                        .ObserveOnMainThread()
                                        .Subscribe(RequestFeedback);
        }

        private static bool CanProvideFeedback(bool canProvide)
        {
            return canProvide;
        }

        /// <summary>
        /// The incoming value is always true here and is not used.
        /// </summary>
        private void RequestFeedback(bool a)
        {
            FeedbackRequested?.Invoke();
        }

        [NotNull]
        private readonly IFeedbackCheckService _checkService;

        [CanBeNull]
        private IDisposable _subscription;
    }
}
