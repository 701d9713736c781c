/*
 * Fetches and inspects an access token. RequestAccessToken runs a coroutine that posts the stored
 * request body to "user/getAccessToken", with the email in a header. On success it stores the
 * token, raises TokenSubscriptionHandler(true) and emits the token. On failure it switches the app
 * to the Authentication state, raises false and emits nothing. Either way it then completes. The
 * other methods read only the last stored token, and ValTokenPayload models its decoded payload.
 */
using System;
using System.Collections;
using System.Text;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;
using UnityEngine.Networking;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class ValSamplesTokenProvider : IValTokenProvider
    {
        /// <summary>
        /// Empty until a request succeeds, and IsTokenAvailable reports false while it stays empty.
        /// </summary>
        private string _token = "";

        private readonly string _requestData;
        private readonly string _emailId;
        public event Action<bool> TokenSubscriptionHandler;
        [NotNull] private readonly IRemoteConnection _connection;
        [NotNull] private readonly IApplicationStateSelector _applicationStateSelector;
        public ValSamplesTokenProvider([NotNull] IRemoteConnection connection,
            [NotNull] IApplicationStateSelector applicationStateSelector, string requestData, string emailId)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            _applicationStateSelector = applicationStateSelector ??
                                        throw new ArgumentNullException(nameof(applicationStateSelector));
            _requestData = requestData ?? throw new ArgumentNullException(nameof(requestData));
            _emailId = emailId ?? throw new ArgumentNullException(nameof(emailId));
        }
        public IObservable<string> RequestAccessToken()
        {
            // FromCoroutine starts a fresh request for each subscription, and nothing is sent
            // until someone subscribes.
            return Observable.FromCoroutine<string>(LoadAccessToken);
        }
        private IEnumerator LoadAccessToken([NotNull] IObserver<string> observer)
        {
            var request = _connection.CreatePostRequest("user/getAccessToken", _requestData);
            request.SetRequestHeader("userEmailId", _emailId);
            // Yielding the send suspends the coroutine until the request finishes.
            yield return request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                // A response without a Token field stores null, which IsTokenAvailable treats as
                // no token.
                _token = JsonConvert.DeserializeObject<TokenVAL>(request.downloadHandler.text).Token;
                TokenSubscriptionHandler?.Invoke(true);
                observer.OnNext(_token);
            }
            else
            {
                _applicationStateSelector.SetApplicationState(ApplicationState.Authentication);
                TokenSubscriptionHandler?.Invoke(false);
            }

            // Completion is signalled on both paths, so after a failure subscribers see completion
            // with no value.
            observer.OnCompleted();
        }
        public string GetAccessToken()
        {
            return _token;
        }

        public bool IsTokenAvailable()
        {
            return !string.IsNullOrEmpty(_token);
        }

        /// <summary>
        /// Needs a stored token with at least two dot-separated parts. With the initial empty
        /// token, Split yields one part and the indexing throws.
        /// </summary>
        public bool IsTokenExpired()
        {
            string[] tokenSections = _token.Split('.');

            string payloadEncodedString = tokenSections[1];

            // Base64 text must have a length that is a multiple of 4. A 22-character payload gets
            // 2 "=" characters, while a 24-character one computes 4 and is left alone.
            int paddingLength = 4 - payloadEncodedString.Length % 4;

            if (paddingLength < 4)
            {
                payloadEncodedString += new string('=', paddingLength);
            }

            byte[] convertedBytes = Convert.FromBase64String(payloadEncodedString);

            // Exp must be decimal text giving Unix seconds, and a missing or non-numeric value
            // throws.
            long unixEpochTime =
                long.Parse(JsonConvert.DeserializeObject<ValTokenPayload>(Encoding.ASCII.GetString(convertedBytes)).Exp);

            // The offset is zero, so DateTime holds the UTC instant, which is then compared with
            // UtcNow.
            DateTime expDateTime = DateTimeOffset.FromUnixTimeSeconds(unixEpochTime).DateTime;
            DateTime newDateTime = DateTime.UtcNow;

            // A token counts as expired 15 minutes early: with exp at 12:00 UTC, this returns true
            // from just after 11:45.
            return DateTime.Compare(newDateTime.AddMinutes(15), expDateTime) > 0;
        }
    }

    /// <summary>
    /// Newtonsoft matches these names to the payload keys without regard to case, and only Exp is
    /// read by the code shown.
    /// </summary>
    public sealed class ValTokenPayload
    {
        public string Email { get; set; }
        public string Unique_name { get; set; }
        public string Nbf { get; set; }
        public string Exp { get; set; }
        public string Iat { get; set; }
        public string Iss { get; set; }
    }
}
