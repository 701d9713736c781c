/*
 * Layer identifiers with fixed values, so casting gives 10 for TUI2D and 9 for TUI3D whatever the
 * declaration order.
 */
namespace Zallabex.TrainingApp.Simulation.Input
{
    public enum Layers
    {
        TUI2D = 10,
        TUI3D = 9
    }
}
