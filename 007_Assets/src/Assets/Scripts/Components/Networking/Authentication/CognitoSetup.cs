/*
 * Stores the Cognito connection settings in an editable asset and exposes them read-only through
 * ICognitoConfiguration, with a blank or whitespace-only secret read back as null.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    ///   Holds the required configuration to communicate with Cognito.
    /// </summary>
    [CreateAssetMenu]
    public sealed class CognitoSetup : ScriptableObject, ICognitoConfiguration
    {
        /// <summary>
        /// The session provider passes this value to RegionEndpoint.GetBySystemName, so it needs to
        /// hold a region system name.
        /// </summary>
        [Required]
        [SerializeField]
        [Tooltip("The region where the service is hosted.")]
        private string _region;
        [Required]
        [SerializeField]
        [Tooltip("The pool ID of the service.")]
        private string _poolID;
        [Required]
        [SerializeField]
        [Tooltip("The client ID of the application accessing the service.")]
        private string _clientID;
        /// <summary>
        /// Unlike the three fields above, this one has no Required attribute, and Secret returns
        /// null when it is left blank.
        /// </summary>
        [SerializeField]
        [Tooltip("An optional client secret that may be required to access the service.")]
        private string _secret;

        /// <inheritdoc/>
        public string ClientID => _clientID;
        /// <inheritdoc/>
        public string PoolID => _poolID;
        /// <inheritdoc/>
        public string Region => _region;
        /// <inheritdoc/>
        [CanBeNull]
        public string Secret => string.IsNullOrWhiteSpace(_secret) ? null : _secret;
    }
}
