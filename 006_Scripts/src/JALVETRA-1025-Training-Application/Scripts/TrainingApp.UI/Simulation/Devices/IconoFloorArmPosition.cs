/*
 * Places the floor arm on the left side, on the head side, or Invalid. The default value 0 is
 * LeftSide.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal enum IconoFloorArmPosition
    {
        LeftSide,
        HeadSide,
        Invalid
    }
}
