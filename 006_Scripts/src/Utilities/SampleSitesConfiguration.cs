/*
 * Asset holding two public string settings, creatable from the Assets menu.
 */
using UnityEngine;

namespace Zallabex.TrainingApp
{
	[CreateAssetMenu]
    public class SampleSitesConfiguration : ScriptableObject
    {
        public string openAccessKey;
        public string userEmailId;
    }
}
