/*
 * Places the pheno arm on the left side, on the head side, or Invalid. The default value is
 * LeftSide, not Invalid.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal enum IconoPhenoArmPosition
    {
        LeftSide,
        HeadSide,
        Invalid
    }
}
