/*
 * Lock and unlock calls for secondary navigation, given as two separate methods that return
 * nothing.
 */
namespace Zallabex.TrainingApp.UI.Equipment
{
    public interface ISecondaryNavigationLock
    {
        void LockNavigation();
        void UnlockNavigation();
    }
}
