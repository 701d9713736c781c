/*
 * Obtains an access token by loading a TokenVAL from "val/refreshToken" through the data loader.
 * Each loaded token is stored and TokenSubscriptionHandler(true) is raised. The availability and
 * expiry checks decode the stored token's payload the same way ValSamplesTokenProvider does.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UniRx;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class ValTokenProvider : IValTokenProvider
    {
        [NotNull] private readonly IDataLoader _loader;
        private const string RelativeRefreshValTokenPath = "val/refreshToken";
        private string _token = "";

        public ValTokenProvider([NotNull] IDataLoader loader)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));

        }

        public IObservable<string> RequestAccessToken() =>
            _loader.LoadData<TokenVAL>(RelativeRefreshValTokenPath).Select(token =>
            {
                _token = token.Token;
                TokenSubscriptionHandler?.Invoke(true);
                return _token;
            });

        public string GetAccessToken()
        {
            return _token;
        }
        
        public event Action<bool> TokenSubscriptionHandler;
        
        public bool IsTokenAvailable()
        {
            return !string.IsNullOrEmpty(_token);
        }


        /// <summary>
        /// Same rules as the other provider: the token needs a payload part, the base64 is padded
        /// to a multiple of 4, and a token counts as expired from 15 minutes before its exp.
        /// </summary>
        public bool IsTokenExpired()
        {
            string[] tokenSections = _token.Split('.');

            string payloadEncodedString = tokenSections[1];

            int paddingLength = 4 - payloadEncodedString.Length % 4;

            if (paddingLength < 4)
            {
                payloadEncodedString += new string('=', paddingLength);
            }

            byte[] convertedBytes = Convert.FromBase64String(payloadEncodedString);

            long unixEpochTime =
                long.Parse(JsonConvert.DeserializeObject<ValTokenPayload>(Encoding.ASCII.GetString(convertedBytes)).Exp);

            DateTime expDateTime = DateTimeOffset.FromUnixTimeSeconds(unixEpochTime).DateTime;
            DateTime newDateTime = DateTime.UtcNow;

            return DateTime.Compare(newDateTime.AddMinutes(15), expDateTime) > 0;
        }
    }
}
