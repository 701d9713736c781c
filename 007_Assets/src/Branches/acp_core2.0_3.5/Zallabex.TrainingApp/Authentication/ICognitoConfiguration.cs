using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    /// AWS Cognito configuration details. The configuration is needed to communicate with a
    /// cognito user pool.
    /// </summary>
    public interface ICognitoConfiguration
    {
        /// <summary>
        /// The client id belonging to the cognito app.
        /// </summary>
        [NotNull]
        string ClientID { get; }

        /// <summary>
        /// The AWS cognito user pool id.
        /// </summary>
        [NotNull]
        string PoolID { get; }

        /// <summary>
        /// The AWS region.
        /// </summary>
        [NotNull]
        string Region { get; }

        /// <summary>
        /// The secret cognito app client secret.
        /// </summary>
        [CanBeNull]
        string Secret { get; }
    }
}
