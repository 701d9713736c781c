/*
 * Builds a feedback record, stamps it with the current user's e-mail and the UTC time, and stores
 * it as JSON at the feedback route through the exporter without waiting for the result.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Sends a user's feedback (or its rejection) to the server's 'feedback' route.
    /// </summary>
    public sealed class FeedbackSubmitService : IFeedbackSubmitService
    {
        private const string Route = "feedback";

        [NotNull] private readonly IDataExporter _exporter;
        [NotNull] private readonly ISessionProvider _sessionProvider;

        public FeedbackSubmitService([NotNull] IDataExporter exporter, [NotNull] ISessionProvider sessionProvider)
        {
            _exporter = exporter ?? throw new ArgumentNullException(nameof(exporter));
            _sessionProvider = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
        }

        /// <summary>
        /// A rejection leaves scene, rating and explanation at their defaults: null, 0 and null.
        /// </summary>
        public void RejectFeedback() => Send(new FeedbackData { Rejected = true });

        /// <summary>
        /// Only the English text of the explanation is sent; a null explanation leaves Explanation
        /// null.
        /// </summary>
        public void SubmitFeedback(string scene, int rating, IImmediateTranslations explanation) =>
            Send(new FeedbackData { Scene = scene, Rating = rating, Explanation = explanation?.GetText("EN") });

        private void Send([NotNull] FeedbackData feedback)
        {
            feedback.User = _sessionProvider.CurrentSession.UserInformation.EMail;
            // Seconds precision, 24-hour clock, no zone marker; the value is UTC.
            feedback.Date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            // The store's result is not passed back; the call returns right after subscribing.
            _exporter.Store(Route, feedback).Subscribe();
        }

        private sealed class FeedbackData
        {
            public string User { get; set; }
            public string Date { get; set; }
            public bool Rejected { get; set; }
            public string Scene { get; set; }
            public int Rating { get; set; }
            public string Explanation { get; set; }
        }
    }
}
