/*
 * Disposes the held subscription when the service is disposed, doing nothing if none is held.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Utilities
{
    public class AWSService_SNS:IDisposable
    {
        [CanBeNull] private IDisposable _subscriptionForAwsCredentials;
        public void Dispose() => _subscriptionForAwsCredentials?.Dispose();
    }
}
