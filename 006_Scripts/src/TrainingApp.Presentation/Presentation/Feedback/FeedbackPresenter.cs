/*
 * Drives the feedback dialog. At construction it loads all ratings once into the view, and on each
 * feedback request it clears the selection and shows the dialog. Picking a rating lists that
 * rating's explanations and then a custom-text entry. Send submits the chosen score with either
 * the picked explanation or the text typed into the custom field, while Cancel hides the dialog
 * and rejects. The selected rating and explanation live in two fields between view callbacks, and
 * Dispose ends the ratings subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.UI.Feedback
{
    public sealed class FeedbackPresenter : IDisposable
    {
        /// <summary>
        /// Passed as the scene argument on every submission made by this presenter.
        /// </summary>
        [NotNull]
        private const string NotApplicable = "n/a";
        [NotNull]
        private readonly IImmediateTranslations _customExplanation;
        [NotNull]
        private readonly IFeedbackSubmitService _submitService;
        [NotNull]
        private readonly IDisposable _subscription;
        [NotNull]
        private readonly IFeedbackView _view;
        /// <summary>
        /// Set in HandleRatingSelected, which is also the only place here that enables the send
        /// button.
        /// </summary>
        private int _selectedRating;
        /// <summary>
        /// Null while nothing is picked or after the custom entry is chosen. HandleSend then falls
        /// back to the text in the view's custom field.
        /// </summary>
        [CanBeNull]
        private IImmediateTranslations _selectedExplanation;

        public FeedbackPresenter(
            [NotNull] IFeedbackView view,
            [NotNull] FeedbackHandlingService feedbackHandling,
            [NotNull] DefaultFeedbackExplanations defaultExplanations)
        {
            if (feedbackHandling == null) throw new ArgumentNullException(nameof(feedbackHandling));
            if (defaultExplanations == null) throw new ArgumentNullException(nameof(defaultExplanations));

            // Registered through the facade, so the handler is attached to the inner notification
            // service.
            feedbackHandling.FeedbackRequested += HandleFeedbackRequest;
            _submitService = feedbackHandling ?? throw new ArgumentNullException(nameof(feedbackHandling));
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.Cancel += HandleCancel;
            _view.Send += HandleSend;
            _customExplanation = defaultExplanations.CustomExplanation;

            // Leaves the view empty, with explanations locked and send disabled, until ratings
            // arrive and one is chosen.
            ResetView();

            // ToArray gathers the whole sequence, so ratings are added in one batch only after the
            // repository's observable completes. ObserveOnMainThread then moves the view calls
            // onto Unity's main thread.
            _subscription = feedbackHandling.GetAll()
                                              .ToArray()
                                              .ObserveOnMainThread()
                                              .Subscribe(HandleFeedbackRatings);
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        private static int RatingScore([NotNull] FeedbackRating rating)
        {
            return rating.Score;
        }

        [CanBeNull]
        private static IImmediateTranslations WrapTranslation([CanBeNull] string explanation)
        {
            // A null custom text stays null, so the submission receives null rather than a wrapper
            // around missing text.
            if (explanation == null) { return null; }
            return new StaticImmediateText(explanation);
        }

        [CanBeNull]
        private IImmediateTranslations GetCustomExplanation()
        {
            return WrapTranslation(_view.CustomExplanation);
        }

        private void HandleCancel()
        {
            _view.Hide();
            _submitService.RejectFeedback();
        }

        /// <summary>
        /// Clears any suggested explanation so that HandleSend reads the typed text instead.
        /// </summary>
        private void HandleCustomExplanationSelected()
        {
            _view.ShowCustomExplanation();
            _selectedExplanation = null;
        }

        private void HandleFeedbackRequest()
        {
            // Ratings are not cleared here, so the list built at construction is reused for every
            // request.
            _view.ResetSelection();
            _view.ClearExplanations();
            _view.DisableExplanations();
            _view.DisableSendButton();
            _view.HideCustomExplanation();
            _view.Show();
        }

        private void HandleExplanationSelected([NotNull] IImmediateTranslations explanation)
        {
            _view.HideCustomExplanation();
            _selectedExplanation = explanation;
        }

        private void HandleFeedbackRatings([NotNull] IEnumerable<FeedbackRating> ratings)
        {
            // Ratings are ordered by ascending score, so scores 3, 1, 2 are added as 1, 2, 3.
            foreach (var rating in ratings.OrderBy(RatingScore))
            {
                // The foreach variable is fresh on each iteration, so each callback selects its
                // own rating.
                _view.AddRating(rating.Caption, () => HandleRatingSelected(rating));
            }
        }

        private void HandleRatingSelected([NotNull] FeedbackRating rating)
        {
            // Changing the rating discards the earlier explanation, because the list is rebuilt
            // for the new rating.
            _selectedExplanation = null;
            _view.ClearExplanations();
            foreach (var explanation in rating.Explanations)
            {
                _view.AddExplanation(explanation, () => HandleExplanationSelected(explanation));
            }
            // The custom entry always comes after the rating's own explanations.
            _view.AddExplanation(_customExplanation, HandleCustomExplanationSelected);
            _view.EnableExplanations();
            _view.EnableSendButton();
            _selectedRating = rating.Score;
        }

        private void HandleSend()
        {
            _view.Hide();
            // The explanation is the picked suggestion if there is one. Otherwise it is the custom
            // field's text wrapped, or null when that text is null.
            _submitService.SubmitFeedback(NotApplicable, _selectedRating, _selectedExplanation ?? GetCustomExplanation());
        }

        private void ResetView()
        {
            _view.ClearRatings();
            _view.ClearExplanations();
            _view.ResetSelection();
            _view.DisableExplanations();
            _view.DisableSendButton();
            _view.HideCustomExplanation();
        }
    }
}
