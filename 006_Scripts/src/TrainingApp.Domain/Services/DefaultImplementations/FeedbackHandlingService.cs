/*
 * Implements three feedback roles by forwarding each member to a separately injected
 * implementation. Event subscriptions go to the notification service, GetAll goes to the rating
 * repository, and reject and submit go to the submit service. The class keeps no state beyond the
 * three references, so a consumer that needs all three roles can take this one object.
 * Construction throws if any of the three is null.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Feedback
{
    /// <summary>
    /// Service class handling the management of training feedback.
    /// </summary>
    public sealed class FeedbackHandlingService
                      : IFeedbackRequestNotificationService,
                        IFeedbackSubmitService,
                        IRepository<FeedbackRating>
    {
        [NotNull]
        private readonly IFeedbackRequestNotificationService _notificationService;
        [NotNull]
        private readonly IRepository<FeedbackRating> _ratingRepository;
        [NotNull]
        private readonly IFeedbackSubmitService _submitService;

        /// <summary>
        /// Constructor for injection purposes.
        /// </summary>
        public FeedbackHandlingService(
            [NotNull] IFeedbackRequestNotificationService notificationService,
            [NotNull] IFeedbackSubmitService submitService,
            [NotNull] IRepository<FeedbackRating> ratingRepository)
        {
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _submitService = submitService ?? throw new ArgumentNullException(nameof(submitService));
            _ratingRepository = ratingRepository ?? throw new ArgumentNullException(nameof(ratingRepository));
        }

        /// <inheritdoc/>
        public event Action FeedbackRequested
        {
            // Handlers are attached to and detached from the inner notification service itself, so
            // that service is the one that raises the event.
            add => _notificationService.FeedbackRequested += value;
            remove => _notificationService.FeedbackRequested -= value;
        }

        /// <inheritdoc/>
        public IObservable<FeedbackRating> GetAll()
        {
            // Returns the repository's observable unchanged, so any caching or completion
            // behaviour comes from the repository.
            return _ratingRepository.GetAll();
        }

        /// <inheritdoc/>
        public void RejectFeedback()
        {
            _submitService.RejectFeedback();
        }

        /// <inheritdoc/>
        public void SubmitFeedback(string scene, int rating, IImmediateTranslations explanation)
        {
            // Arguments are passed through without checks, so validation of scene, rating and
            // explanation is left to the inner submit service.
            _submitService.SubmitFeedback(scene, rating, explanation);
        }
    }
}
