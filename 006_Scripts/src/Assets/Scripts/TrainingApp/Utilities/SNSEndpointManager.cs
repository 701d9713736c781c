/*
 * Declares an internal MonoBehaviour that has no members or behavior.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Utilities
{
    internal sealed class SNSEndpointManager : MonoBehaviour
    {
   
    }
}
