/*
 * Keeps the SNS ARN and endpoint region in a Unity asset edited in the inspector, and exposes them
 * read-only through ISNSConfiguration.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.Authentication
{
    [CreateAssetMenu]
    public class SNSAuthSetup : ScriptableObject, ISNSConfiguration
    {
        /// <summary>
        /// Required only flags empty fields in the editor, so at runtime these can still be null.
        /// </summary>
        [Required] [SerializeField] [Tooltip("ARN for SNS service")] private string _arn;
        [Required] [SerializeField] [Tooltip("Region of endpoint")] private string _endpointRegion;

        public string ARN => _arn;
        public string EndpointRegion => _endpointRegion;
    }
}
