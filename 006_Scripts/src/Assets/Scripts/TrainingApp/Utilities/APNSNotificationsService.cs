/*
 * Declares an internal sealed class that has no members or behavior.
 */
namespace Zallabex.TrainingApp.Utilities
{
    internal sealed class APNSNotificationsService
    {

    }
}
