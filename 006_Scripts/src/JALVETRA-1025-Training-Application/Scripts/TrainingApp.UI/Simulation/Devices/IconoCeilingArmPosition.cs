/*
 * Places the ceiling arm on the left side, on the head side, or Invalid. The default value 0 is
 * LeftSide.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal enum IconoCeilingArmPosition
    {
        LeftSide,
        HeadSide,
        Invalid
    }
}
