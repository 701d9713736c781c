/*
 * Stores a feedback index per user ID: one observable call checks whether an older index exists,
 * the other writes the given index.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    public interface IFeedbackRequestRepository
    {
        [NotNull]
        IObservable<bool> HasOlderFeedbackIndex([NotNull] string userID, int feedbackIndex);
        [NotNull]
        IObservable<Unit> UpdateFeedbackIndex([NotNull] string userID, int feedbackIndex);
    }
}
