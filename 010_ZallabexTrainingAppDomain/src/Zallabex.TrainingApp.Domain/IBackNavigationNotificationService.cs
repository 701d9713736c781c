using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides the <see cref="NavigatingBack"/> event,
    /// to which objects may subscribe in order to react
    /// to back-navigation requests.
    /// </summary>
    public interface IBackNavigationNotificationService
    {
        /// <summary>
        /// This event may be fired by application subsystems
        /// to request a back-navigation step.
        /// </summary>
        event Action NavigatingBack;
    }
}
