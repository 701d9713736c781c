using System;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Contains possible source locations.
    /// </summary>
    [Flags]
    public enum SourceLocationType
    {
        /// <summary>
        /// The source location is unknown.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The source location is local, e.g. on the
        /// file system.
        /// </summary>
        Local = 1,

        /// <summary>
        /// The source location may be found on a remote location.
        /// </summary>
        Remote = 2,
        
        /// <summary>
        /// The source location can be found on the filesystem or remotely
        /// </summary>
        Both = 3
    }
}
