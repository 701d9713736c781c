/*
 * Gives an object a Suspend call that takes no arguments and returns nothing.
 */
namespace Zallabex.TrainingApp.UI
{
    public interface ISuspendable
    {
        void Suspend();
    }
}
