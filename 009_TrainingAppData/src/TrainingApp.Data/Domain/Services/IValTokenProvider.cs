/*
 * Requests, returns and checks an access token for availability and expiry; the event passes a
 * bool to subscribers.
 */
using System;

namespace Zallabex.TrainingApp.Data
{
    public interface IValTokenProvider
    {
        IObservable<string> RequestAccessToken();

        string GetAccessToken();

        event Action<bool> TokenSubscriptionHandler;

        bool IsTokenAvailable();

        bool IsTokenExpired();
    }
}
