/*
 * Holds one environment's backend URLs and authentication setups as an editor-created asset, and
 * exposes them through read-only getters.
 */
using Zallabex.TrainingApp.Authentication;
using Sirenix.OdinInspector;
using System;
using UnityEngine;

namespace Zallabex.Common.Configuration
{
    [CreateAssetMenu(menuName = "TrainingApp/Environment Configuration/Type/Environment Type")]
    public class Environments : ScriptableObject
    {
        /// <summary>
        /// Required only drives inspector validation; at runtime these fields can still be empty.
        /// </summary>
        [Header("URLs")]
        [Required]
        [SerializeField, Space(2)] private string _EGBackendURL;
        [Required]
        [SerializeField] private string _VALBackendURL;
        [Required] 
        [SerializeField] private string _technicianTrainingContentUri;

        [Header("Configurations")]
        [Required] 
        [SerializeField, Space(3)] private CognitoSetup _cognitoSetup;
        [Required]
        [SerializeField] private SNSAuthSetup _snsAuthSetup;  

        public SNSAuthSetup GetSNSSetup => _snsAuthSetup;
        public CognitoSetup GetCogntioSetup => _cognitoSetup;
        public string GetVALURL => _VALBackendURL;
        public string GetEGBackendURL => _EGBackendURL;
        /// <summary>
        /// A new Uri is built on every read, and the Uri constructor throws if the stored string is
        /// null or not an absolute URI.
        /// </summary>
        public Uri GetTechnicianTrainingContentURL => new Uri(_technicianTrainingContentUri);
    }
}
