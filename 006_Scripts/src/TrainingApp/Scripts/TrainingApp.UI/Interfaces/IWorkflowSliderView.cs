/*
 * Slider view that raises Seeking with a float and takes a value to display.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowSliderView
    {
        #region Public Events

        event System.Action<float> Seeking;

        #endregion

        #region Public Methods

        void SetSliderValue(float value);

        #endregion
    }
}
