/*
 * Command with a single Invoke method for a user menu toggle.
 */
namespace Zallabex.TrainingApp.UI
{
    internal interface IUserMenuToggleCommand
    {
        #region Methods

        void Invoke();

        #endregion
    }
}
