using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The server answered a request with an error status.
    /// </summary>
    public sealed class HttpErrorException : Exception
    {
        public HttpErrorException([NotNull] string message) : base(message)
        {
        }
    }
}
