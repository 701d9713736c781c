/*
 * Exception for an unreachable server; the two-argument form prefixes the message with the path,
 * e.g. 'a/b: timeout'.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The server could not be reached.
    /// </summary>
    public sealed class NetworkErrorException : Exception
    {
        public NetworkErrorException([NotNull] string message) : base(message)
        {
        }

        public NetworkErrorException([NotNull] string path, [NotNull] string message) : base($"{path}: {message}")
        {
        }
    }
}
