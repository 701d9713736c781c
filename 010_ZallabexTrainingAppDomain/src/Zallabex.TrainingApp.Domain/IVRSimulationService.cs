using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to control VR mode.
    /// </summary>
    public interface IVRSimulationService
    {
        /// <summary>
        /// Fired when VR mode is switched on or off.
        /// </summary>
        event Action<bool> VRModeChanged;

        /// <summary>
        /// Fired when any elements of VR mode are required to be hidden.
        /// </summary>
        event Action<bool> VRContentHidden;

        /// <summary>
        /// Contains whether VR mode is active at the moment or not.
        /// </summary>
        bool CurrentVRMode { get; }

        /// <summary>
        /// Tells the VR elements to become visible.
        /// </summary>
        void EnableVR();

        /// <summary>
        /// Tells the VR elements to stop rendering, unsubscribe etc.
        /// </summary>
        void DisableVR();

        /// <summary>
        /// Tells the VR elements to stop rendering but keep their subscriptions etc.
        /// </summary>
        void HideVR();

        /// <summary>
        /// Tells the VR elements to resume rendering.
        /// </summary>
        void ShowVR();
    }
}
