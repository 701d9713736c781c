/*
 * Private constructor of the session type; it only stores the given username.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    public sealed partial class InvalidUserSession
    {
        private InvalidUserSession([NotNull] string username)
        {
            Username = username;
        }
    }
}
