using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to control AR mode.
    /// </summary>
    public interface IARSimulationService
    {
        /// <summary>
        /// Fired when AR mode is switched on or off. It is the counterpart of VRModeChanged on
        /// IVRSimulationService, and CurrentARMode reports the mode between changes.
        /// </summary>
        event Action<bool> ARModeChanged;
        /// <summary>
        /// Fired when any elements of AR mode are required to be hidden.
        /// </summary>
        event Action<bool> ARContentHidden;

        /// <summary>
        /// Contains whether AR mode is active at the moment or not.
        /// </summary>
        bool CurrentARMode { get; }

        /// <summary>
        /// Tells the AR elements to become visible.
        /// </summary>
        void EnableAR();

        /// <summary>
        /// Tells the AR elements to stop rendering, unsubscribe etc.
        /// </summary>
        void DisableAR();

        /// <summary>
        /// Tells the AR elements to stop rendering but keep their subscriptions etc.
        /// </summary>
        void HideAR();

        /// <summary>
        /// Tells the AR elements to resume rendering.
        /// </summary>
        void ShowAR();
    }
}
