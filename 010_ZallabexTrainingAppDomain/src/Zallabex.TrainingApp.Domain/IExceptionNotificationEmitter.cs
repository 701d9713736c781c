using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to emit an exception notification for common user interface.
    /// </summary>
    public interface IExceptionNotificationEmitter
    {
        /// <summary>
        /// Emits an exception notification.
        /// </summary>
        /// <param name="exception">The exception to notifcate about.</param>
        void EmitNotification([NotNull] Exception exception);
    }
}
