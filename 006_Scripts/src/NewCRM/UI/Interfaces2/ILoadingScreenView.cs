/*
 * Loading screen view that extends IView with one call taking a progress value as a float.
 */
namespace Zallabex.TrainingApp.UI
{
    public interface ILoadingScreenView : IView
    {
        #region Public Methods

        void ShowProgress(float progress);

        #endregion
    }
}
