using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The feedback index each user last gave feedback for (a user is asked again once the index grows), kept on the device.
    /// </summary>
    public sealed class FeedbackRequestRepository : IFeedbackRequestRepository
    {
        [NotNull] private readonly LocalEntries<FeedbackIdData> _entries;

        public FeedbackRequestRepository([NotNull] IDataLoader loader, [NotNull] IDataExporter exporter, [NotNull] string path)
        {
            _entries = new LocalEntries<FeedbackIdData>(loader, exporter, path, e => e.User);
        }

        public IObservable<bool> HasOlderFeedbackIndex(string userID, int feedbackIndex) =>
            _entries.Find(userID).Select(e => e.Index).DefaultIfEmpty(-1).Select(index => index < feedbackIndex);

        public IObservable<Unit> UpdateFeedbackIndex(string userID, int feedbackIndex) =>
            _entries.Store(new FeedbackIdData { User = userID, Index = feedbackIndex });

        private sealed class FeedbackIdData
        {
            public string User { get; set; }
            public int Index { get; set; }
        }
    }
}
