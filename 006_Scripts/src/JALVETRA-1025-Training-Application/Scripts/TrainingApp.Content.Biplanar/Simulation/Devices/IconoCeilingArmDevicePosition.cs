/*
 * Names the target positions the ceiling arm can be sent to. Values count up from 0 in declaration
 * order, so inserting a member shifts every later value.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    public enum IconoCeilingArmDevicePosition
    {
        Home,
        RecenterRotation,
        RecenterPosition,
        LeftSide,
        HeadSide,
        PatientTransfer,
        MoveOut,
        ReturnToHome,
        RightSide,
        DetectorPortrait,
        DetectorLandscape
    }
}
