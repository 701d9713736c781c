using UnityEngine;

namespace Zallabex.TrainingApp
{
    /// <summary>
    ///     Component that is responsible to set a minimum windows size once the Application Window starts.
    /// </summary>
    public class SetMinWindowSize : MonoBehaviour
    {
        /// <summary>
        /// Private and not serialized, so these values can only be changed here. They are passed to
        /// Set as width, then height.
        /// </summary>
        private int minHeight = 1024;

        private int minWidth = 768;


        private void Awake()
        {
            MinimumWindowSize.Set(minWidth, minHeight);
        }

        private void OnApplicationQuit()
        {
            MinimumWindowSize.Reset();
        }
    }
}
