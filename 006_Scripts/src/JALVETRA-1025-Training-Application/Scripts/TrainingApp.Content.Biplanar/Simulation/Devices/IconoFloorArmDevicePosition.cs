/*
 * Names the target positions for the floor arm, including angled poses and moves between two
 * angles. Values count up from 0 in declaration order.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    public enum IconoFloorArmDevicePosition
    {
        Home,
        RecenterRotation,
        RecenterPosition,
        LeftSide,
        HeadSide,
        BiplaneHeadSide,
        PatientTransfer,
        MoveOut,
        Lao45degree,
        Lao100degree,
        Rao100degree,
        PlaneALao110Degrees,
        FluroscopyGuidance,
        SineSpinRao110ToLao110,
        SineSpinLao110ToRao110,
        FloorLao40degree,
        FloorRao110Degrees,
        /// <summary>
        /// As the last member this has the value 17, so a member appended after it leaves every
        /// existing value unchanged.
        /// </summary>
        Rao100ToLao100
    }
}
