/*
 * Reads AWS credentials as text from one fixed path through the injected loader and parses the
 * JSON into AwsCredentialsData. The result is returned as an observable rather than a value, so
 * callers subscribe to it.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Authentication;
using Zallabex.TrainingApp.Data;
using Newtonsoft.Json;
using UniRx;

namespace Zallabex.TrainingApp.Authentication
{
    public class AWSCredentialService : IAWSCredentialService
    {
        [NotNull] private readonly string _path;
        [NotNull] private readonly IDataLoader _loader;
        /// <summary>
        /// Both arguments are required, and a null argument throws ArgumentNullException here
        /// instead of failing later during a load.
        /// </summary>
        public AWSCredentialService([NotNull] IDataLoader loader, [NotNull] string path)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public IObservable<AwsCredentialsData> GetAuthenticationKey()
        {
            // Parsing runs on each text the loader emits, and in Rx a throw from the selector
            // reaches subscribers as OnError.
            return _loader.LoadText(_path, null)
                          .Select(text => JsonConvert.DeserializeObject<AwsCredentialsData>(text));
        }
    }
}
