using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides an event which signals that the object has changed.
    /// </summary>
    public interface IMutable
    {
        /// <summary>
        /// Fires when the object changed.
        /// </summary>
        event Action Changed;
    }
}
