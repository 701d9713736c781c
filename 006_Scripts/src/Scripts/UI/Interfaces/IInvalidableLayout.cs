/*
 * Lets a caller ask for a layout to be recalculated.
 */
namespace Zallabex.TrainingApp.UI
{
    public interface IInvalidableLayout
    {
        void InvalidateLayout();
    }
}
