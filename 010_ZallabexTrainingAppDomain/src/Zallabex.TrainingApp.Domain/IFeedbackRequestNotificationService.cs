/*
 * Exposes a parameterless FeedbackRequested event for subscribers to react to feedback requests.
 */
using System;

namespace Zallabex.TrainingApp.Domain
{
    public interface IFeedbackRequestNotificationService
    {
        event Action FeedbackRequested;
    }
}
