/*
 * Feedback form contract. The caller adds ratings and explanations as captioned entries, each with
 * its own callback, then enables or disables the explanation list and the send button as choices
 * change. Cancel and Send report how the form is left, and a free-text explanation can be shown,
 * hidden and read back.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Feedback
{
    public interface IFeedbackView : IView
    {
        #region Public Events

        event Action Cancel;
        event Action Send;

        #endregion

        #region Public Properties

        /// <summary>
        /// May be null, so code reading it must handle a missing value.
        /// </summary>
        [CanBeNull]
        string CustomExplanation { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each rating pairs a caption with its own callback and the view keeps no rating value, so
        /// the caller must record which callback fired.
        /// </summary>
        void AddRating(
          [NotNull] IImmediateTranslations caption,
          [NotNull] Action onSelected);

        void AddExplanation(
        [NotNull] IImmediateTranslations text,
        [NotNull] Action onSelected);

        /// <summary>
        /// The Clear calls remove entries added by AddExplanation and AddRating, while
        /// ResetSelection is the separate call for selection state.
        /// </summary>
        void ClearExplanations();

        void ClearRatings();

        void DisableExplanations();

        void DisableSendButton();

        void EnableExplanations();

        void EnableSendButton();

        void HideCustomExplanation();

        void ResetSelection();

        void ShowCustomExplanation();

        #endregion
    }
}
