/*
 * Supplies AWS credentials asynchronously as an observable instead of returning them directly.
 */
using Zallabex.TrainingApp.Data;
using System;

namespace Zallabex.TrainingApp.Authentication
{
    public interface IAWSCredentialService
    {
        IObservable<AwsCredentialsData> GetAuthenticationKey();
    }
}
